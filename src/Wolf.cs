public class Wolf : AnimalHP
{
}
