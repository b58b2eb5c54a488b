namespace ZaltaNor.Models
{
    /// <summary>
    /// One marked span on the time axis; X values are DateTimeAxis values.
    /// </summary>
    public class Annotation
    {
        public double MinimumX { get; set; }

        public double MaximumX { get; set; }

        public AnnotationFill Fill { get; set; }

        public string ToolTip { get; set; }
    }
}
