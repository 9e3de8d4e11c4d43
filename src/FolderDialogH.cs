using System;
using System.Windows.Forms;

namespace CKFolderDialogH
{
    /// <summary>
    /// フォルダ選択ダイアログ（FolderBrowserDialog を表示）
    /// </summary>
    public class FolderDialogH : IDisposable
    {
        private FolderBrowserDialog dialog = new FolderBrowserDialog();

        /// <summary>
        /// 選択されたパス（表示前に設定すると、そのフォルダを開く）
        /// </summary>
        public string SelectedPath
        {
            get { return dialog.SelectedPath; }
            set { dialog.SelectedPath = value; }
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            return dialog.ShowDialog(owner);
        }

        public void Dispose()
        {
            dialog.Dispose();
        }
    }
}
