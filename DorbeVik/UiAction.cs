/*
 * Carries one update for the form: an ActionCode plus an optional byte array, two strings and a
 * colour, with ReaderDialog using SetCardUid and both strings.
 */
using System.Drawing;

namespace DorbeVik
{
    public class UiAction
    {
        public enum ActionCode
        {
            SetCardUid,
            AddTextToOutput,
            SetSelectionColor,
            JobFinished
        }
        public ActionCode Action { get; set; }
        public byte[] ActionBytes { get; set; }
        public string ActionString { get; set; }
        public string SecondActionString { get; set; }
        public Color ActionColor { get; set; }
    }
}
