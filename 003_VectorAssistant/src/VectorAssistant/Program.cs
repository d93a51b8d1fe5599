/*
 * Starts the Windows Forms app on an STA thread, enabling visual styles before running Form1 as
 * the main window.
 */
namespace VectorAssistant {
    using System;
    using System.Windows.Forms;

    static class Program {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
