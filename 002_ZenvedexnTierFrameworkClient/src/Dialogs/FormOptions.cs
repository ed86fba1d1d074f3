namespace Zenvedex.nTier.Framework.Client.Dialogs
{
    /// <summary>
    /// How a control is shown in a window of its own.
    /// </summary>
    public class FormOptions
    {
        public string Title { get; set; }
        public FormType TypeOfForm { get; set; }
        public bool EnableCaptionPrefix { get; set; }
    }
}
