namespace SysaVo.ChartFX.Borders
{
    #region GradientType Enum
    /// <summary>
    /// Gradient Type Definitions.
    /// </summary>
    public enum GradientType
    {
        /// <summary>
        /// A horizontal gradient.
        /// </summary>
        Horizontal=0,

        /// <summary>
        /// A vertical Gradient.
        /// </summary>
        Vertical=1,

        /// <summary>
        /// A backward diagonal gradient.
        /// </summary>
        BackwardDiagonal=2,

        /// <summary>
        /// A forward diagonal gradient.
        /// </summary>
        ForwardDiagonal=3,

        /// <summary>
        /// A radial gradient.
        /// </summary>
        Radial=4,

        /// <summary>
        /// An angled gradient.
        /// </summary>
        Angled=5,
    }
    #endregion GradientType Enum

    #region ImageBorderType Enum
    /// <summary>
    /// Only the type's namespace is used for resource lookup. The values are explicit, so
    /// renumbering changes anything stored by number.
    /// </summary>
    public enum ImageBorderType
    {
        Embed = 0,
        Emboss = 1,
        Arch = 2,
        ArchThick = 3,
        ArchStroke = 4,
        ArchStrokeThick = 5,
        Solid = 6,
        SolidRivet = 7,
        SolidLines = 8,
        SolidLinesRivet = 9,
        Open = 10,
        OpenRivet = 11,
        OpenLines = 12,
        OpenLinesRivet = 13,
        Colonial = 14,
        Slide = 15,
        Rounded = 16,
        RoundedCaption = 17,
        RoundedShadow = 18,
        RoundedCaptionShadow = 19,
    }
    #endregion ImageBorderType Enum
}
