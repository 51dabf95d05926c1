using System.Runtime.CompilerServices;

// The borders and data parts and the tests reach the chart library's internal members.
[assembly: InternalsVisibleTo("SysaVo.ChartFX.Borders")]
[assembly: InternalsVisibleTo("SysaVo.ChartFX.Data")]
[assembly: InternalsVisibleTo("Dradevo.Tests")]
