using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC partial view name, e.g. <c>AspMvcPartialView("~/Views/{1}/{0}.cshtml")</c>.
    /// <para>This annotation allows Rider to navigate to views, which aren't bound in code directly.</para>
    /// In this case, is possible to provide custom pattern for view location.
    /// </summary>
    /// <param name="format">
    /// <para>Custom format of partial view location.</para>
    /// <para>The format is normally not required because Rider has default view location locations:</para>
    /// <list type="bullet">
    /// <item>Views/{1}/{0}. For example, Views/CurrentController/PartialViewName.cshtml.</item>
    /// <item>Views/Shared/{0}. For example, Views/Shared/PartialViewName.cshtml.</item>
    /// </list>
    /// <para>The first numbered {0} placeholder is used for the view name.</para>
    /// <para>The second numbered {1} placeholder (optional) is used for the name of the controller in which the view is defined.</para>
    /// </param>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format argument is neither kept in a field nor exposed, so tooling reads the pattern
        /// from the attribute usage itself. It targets only the assembly and allows repeats, so
        /// each partial view pattern goes in its own attribute.
        /// </summary>
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
        }
    }
}
