using System;

namespace ZaltaNor.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default aliases Itself, so both equal 1, and WithMembers is 3.
        /// </summary>
        Default = Itself,
        Itself = 1,

        /// <summary>
        /// Members of entity marked with attribute are considered used.
        /// </summary>
        Members = 2,

        WithMembers = Itself | Members
    }
}
