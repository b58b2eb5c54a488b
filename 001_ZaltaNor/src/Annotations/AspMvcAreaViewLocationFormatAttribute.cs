using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC area view name, e.g. <c>AspMvcAreaView("~/Views/{2}/{1}/{0}.cshtml")</c>.
    /// <para>This annotation allows Rider to navigate to views, which aren't bound in code directly.</para>
    /// In this case, is possible to provide custom pattern for view location.
    /// </summary>
    /// <param name="format">
    /// <para>Custom format of view location.</para>
    /// <para>The format is normally not required because Rider has default view location locations:</para>
    /// <list type="bullet">
    /// <item>Views/Area/{1}/{0}. For example, Views/Area/CurrentController/ViewName.cshtml.</item>
    /// <item>Views/Area/Shared/{0}. For example, Views/Area/Shared/ViewName.cshtml.</item>
    /// </list>
    /// <para>The first numbered {0} placeholder is used for the view name.</para>
    /// <para>The second numbered {1} placeholder (optional) is used for the name of the controller in which the view is defined.</para>
    /// <para>The third numbered {2} placeholder (optional) is used for the name of the area in which the view is defined.</para>
    /// </param>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format argument is discarded and no property exposes it, so the pattern exists only
        /// in the attribute usage that tooling inspects. It is allowed only at assembly level and
        /// may repeat, so several area view patterns can coexist.
        /// </summary>
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
        }
    }
}
