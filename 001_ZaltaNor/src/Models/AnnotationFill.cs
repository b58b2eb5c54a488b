/*
 * A mark's colour as alpha, red, green and blue bytes.
 */
namespace ZaltaNor.Models
{
    public class AnnotationFill
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }
    }
}
