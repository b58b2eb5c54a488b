using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC area partial view name, e.g. <c>AspMvcAreaPartialView("~/Views/{2}/{1}/{0}.cshtml")</c>.
    /// <para>This annotation allows Rider to navigate to views, which aren't bound in code directly.</para>
    /// In this case, is possible to provide custom pattern for view location.
    /// </summary>
    /// <param name="format">
    /// <para>Custom format of partial view location.</para>
    /// <para>The format is normally not required because Rider has default view location locations:</para>
    /// <list type="bullet">
    /// <item>Views/Area/{1}/{0}. For example, Views/Area/CurrentController/PartialViewName.cshtml.</item>
    /// <item>Views/Area/Shared/{0}. For example, Views/Area/Shared/PartialViewName.cshtml.</item>
    /// </list>
    /// <para>The first numbered {0} placeholder is used for the view name.</para>
    /// <para>The second numbered {1} placeholder (optional) is used for the name of the controller in which the view is defined.</para>
    /// <para>The third numbered {2} placeholder (optional) is used for the name of the area in which the view is defined.</para>
    /// </param>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format argument is neither stored nor exposed as a property, so the attribute is
        /// pure metadata and tooling reads the pattern from the applied attribute itself. Its only
        /// target is the assembly, written as [assembly: ...], and it may repeat.
        /// </summary>
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }
}
