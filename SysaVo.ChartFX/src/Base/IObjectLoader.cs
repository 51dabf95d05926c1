/*
 * Declares one call that creates an object of a given type and returns a string.
 */
namespace SysaVo.ChartFX.Base
{
    using System;

    internal interface IObjectLoader
    {
        string CreateObject(Type type, ref ChartOptions options);
    }
}
