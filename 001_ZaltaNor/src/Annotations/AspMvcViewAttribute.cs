using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC view name, e.g. <c>Controller.View('ViewName')</c> .
    /// <para>This annotation allows Rider to navigate to views, which aren't bound in code directly.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
    }
}
