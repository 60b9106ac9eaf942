namespace L
{
    public class SourceFile
    {
    }
}
