using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. Allows specifying a #RAZORSECTION anchor target as a string.
    /// Use this attribute for custom wrappers similar to
    /// <code>System.Web.Mvc.WebViewPage.RenderSection(String)</code>.<para />
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
    }
}
