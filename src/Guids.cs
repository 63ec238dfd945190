using System;

namespace Company.CodeWinPos
{
    /// <summary>
    /// GUIDs of the package and of its command set; the same values stand in CodeWinPos.vsct.
    /// </summary>
    static class GuidList
    {
        public const string guidCodeWinPosPkgString = "d1bb1a69-7ca5-47d0-a6c9-f61114b8cfa1";
        public const string guidCodeWinPosCmdSetString = "19f2f610-582e-4ba8-b17e-24cd844b39dc";

        public static readonly Guid guidCodeWinPosPkg = new Guid(guidCodeWinPosPkgString);
        public static readonly Guid guidCodeWinPosCmdSet = new Guid(guidCodeWinPosCmdSetString);
    };
}
