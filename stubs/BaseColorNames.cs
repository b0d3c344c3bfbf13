// Stand-in: iTextSharp 5 names two of BaseColor's colours GRAY and BLACK; the served port,
// iTextSharp.LGPLv2.Core, names them Gray and Black. These two names hand on to the port's.
namespace iTextSharp.text
{
    public static class BaseColorNames
    {
        extension(BaseColor)
        {
            public static BaseColor GRAY => BaseColor.Gray;
            public static BaseColor BLACK => BaseColor.Black;
        }
    }
}
