public class Bull : AnimalHP
{
}
