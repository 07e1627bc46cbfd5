public class Dear : AnimalHP
{
}
