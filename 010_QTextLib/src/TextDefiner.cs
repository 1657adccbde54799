namespace QTextLib
{
    public class TextDefiner
    {
    }
}
