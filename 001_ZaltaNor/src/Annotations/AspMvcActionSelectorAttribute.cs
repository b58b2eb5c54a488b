using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. Allows application to use Controller's action name.
    /// <para>Use this attribute for custom wrappers similiar to <c>System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper, String, String)</c>.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
    }
}
