/*
 * The few Windows API pieces the program uses: the window messages that CalendarioFeriados and
 * JanelaPrincipal look for, the broadcast a second copy of the program posts, bringing a window
 * forward, and the icon calls of JanelaOpcoes' bitmap fallback. Where user32 is missing (Mono on
 * Linux), the registered message falls back to a fixed number in the registered range and
 * ActivarJanela to the form's own Activate. It also gives DateTimePicker an Open method that shows
 * the picker and drops its calendar down.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GestorMedidasCoaccao
{
    public static class WinApi
    {
        public static class Message
        {
            public const int WM_PAINT = 0x000F;
            public const int WM_MOUSEMOVE = 0x0200;
            public const int WM_LBUTTONDOWN = 0x0201;

            // Mensagem registada com que a segunda cópia do programa pede à primeira para mostrar a janela.
            public static readonly int WM_SHOWFIRSTINSTANCE = Registar("WM_SHOWFIRSTINSTANCE|" + Programa.Titulo);

            private static int Registar(string nome)
            {
                try
                {
                    int mensagem = (int)RegisterWindowMessage(nome);
                    if (mensagem != 0)
                        return mensagem;
                }
                catch (Exception)
                {
                    // sem user32 (Mono em Linux)
                }
                return 0xC0DE;
            }
        }

        // Todas as janelas de topo.
        public static readonly IntPtr HWND_BROADCAST = new IntPtr(0xFFFF);

        [StructLayout(LayoutKind.Sequential)]
        public struct ICONINFO
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        // Traz a janela para a frente, mesmo que esteja atrás de outras.
        public static void ActivarJanela(IntPtr janela)
        {
            try
            {
                SetForegroundWindow(janela);
            }
            catch (Exception)
            {
                // sem user32: o próprio formulário activa-se
                Form formulario = Control.FromHandle(janela) as Form;
                if (formulario != null)
                    formulario.Activate();
            }
        }

        // Mostra o selector de data, dá-lhe o foco e abre o calendário (Alt+Seta para baixo).
        public static void Open(this DateTimePicker selector)
        {
            selector.Visible = true;
            selector.Focus();
            SendKeys.Send("%{DOWN}");
        }
    }
}
