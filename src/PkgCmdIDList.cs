/*
 * Defines the package command identifier as a constant.
 */
namespace Company.CodeWinPos
{
    static class PkgCmdIDList
    {
        public const uint cmdidCodeWinPos = 0x100;
    };
}
