namespace Dranefen.EditorGlobal
{
    /// <summary>
    /// The command-line switches that AppLauncher.TryParseArgs reads. They are one set with
    /// Dranefen.Global.Constants (006) and with the command lines that the shell extension's
    /// context menu builds (011 Resources):
    /// <c>--drawmode --file "photo.jpg"</c> opens the image in the viewer;
    /// <c>--process [--special rotate90] (--file "photo.jpg" | --list "list.tmp")</c> runs the
    /// batch form on one image or on the list file written by Files.SaveListToTemp.
    /// </summary>
    public static class AppConstants
    {
        public const string CmdStartInDrawMode = "--drawmode";

        public const string CmdStartThisApp = "--process";

        /// <summary>The next argument is one image path (same as Constants.sendSingleFile).</summary>
        public const string CmdOpenFile = "--file";

        /// <summary>The next argument is a list file (same as Constants.sendList).</summary>
        public const string CmdOpenBatch = "--list";

        /// <summary>The next argument names the operation applied to each image.</summary>
        public const string CmdSpecialCommand = "--special";

        public const string CmdSpecialCommandRotate90OnOpen = "rotate90";

        public const string CmdSpecialCommandRotate270OnOpen = "rotate270";

        public const string CmdSpecialCommandFlipVertOnOpen = "flipvertical";

        public const string CmdSpecialCommandFlipHorzOnOpen = "fliphorizontal";

        public const string CmdSpecialCommandResizeTo800x600OnOpen = "resize800x600";

        public const string CmdSpecialCommandResizeTo1024x768OnOpen = "resize1024x768";

        public const string CmdSpecialCommandResizeTo1280x960OnOpen = "resize1280x960";

        public const string CmdSpecialCommandResizeTo1600x1200OnOpen = "resize1600x1200";

        public const string CmdSpecialCommandResizeTo1920x1440OnOpen = "resize1920x1440";

        public const string CmdSpecialCommandResizeAutomaticallyOnOpen = "resizeauto";

        public const string CmdSpecialCommandResizeTo50PercentsOnOpen = "resize50";

        public const string CmdSpecialCommandResizeTo200PercentsOnOpen = "resize200";

        public const string CmdSpecialCommandConvertColorToGrayScaleOnOpen = "grayscale";

        public const string CmdSpecialCommandConvertColorToBlackAndWhiteOnOpen = "blackandwhite";

        public const string CmdSpecialCommandConvertColorToNegativeOnOpen = "negative";

        /// <summary>Saves each image through ImageSaveTarget, in a format the user picks.</summary>
        public const string CmdSpecialCommandSwitchColorsOnOpen = "convert";
    }
}
