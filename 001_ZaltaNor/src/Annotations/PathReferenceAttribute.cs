using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// Indicates that a parameter or member is a path to a file or folder in the project.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
