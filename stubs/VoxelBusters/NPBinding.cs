// Stand-in for the VoxelBusters native plugins: the native alert dialog, answered by the host's `answer` command.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static readonly UI UI = new UI();
    }

    public class UI
    {
        public delegate void AlertDialogCompletion(string buttonPressed);

        public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, AlertDialogCompletion onCompletion)
        {
            Debug.Log("Dialog: " + title + " - " + message + " [" + string.Join("] [", buttons) + "]");
            Host.dialog = onCompletion.Invoke;
        }
    }
}
