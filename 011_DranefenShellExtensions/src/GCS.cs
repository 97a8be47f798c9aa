namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// What GetCommandString is asked for. The W variants are the A variants with the UNICODE bit.
    /// </summary>
    public enum GCS : uint
    {
        VERBA = 0x00000000,
        HELPTEXTA = 0x00000001,
        VALIDATEA = 0x00000002,
        VERBW = 0x00000004,
        HELPTEXTW = 0x00000005,
        VALIDATEW = 0x00000006,
        UNICODE = 0x00000004
    }
}
