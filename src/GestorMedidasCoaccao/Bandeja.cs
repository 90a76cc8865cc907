/*
 * Drives the tray icon. Its image shows the worst alert over all open tables, its hover text joins
 * each table's product tip, and a balloon lists each table's warnings. Iniciar must run first with
 * the NotifyIcon; until then Actualizar and MostrarAvisos do nothing.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

namespace GestorMedidasCoaccao
{
    /** Janela tipo Tooltip que aparece no sistema de mensagens do windows.
      * Os ícones reflectem alertas no campo Prazo de todos os ficheiros abertos.
      * A função pública é Actualizar, que deve ser chamada em caso de mudanças. */
    static class Bandeja
    {
        static bool Iniciada = false;
        static NotifyIcon Icone;

        public static void Iniciar(NotifyIcon icone)
        {
            Bandeja.Icone = icone;
            Iniciada = true;
            Actualizar();
            MostrarAvisos();
        }

        public static void Actualizar()
        {
            if (!Iniciada) return;
            Icone.Icon = Icones.Obter(TabelaRegistos.PiorAlerta());
            String texto = DicaToolTip();
            // NotifyIcon.Text takes at most 63 characters, so a longer tip keeps its first 60,
            // trimmed, plus "...": an 80-character tip becomes at most 63.
            if (texto.Length > 63) texto = texto.Substring(0, 60).TrimEnd() + "...";
            Icone.Text = texto; 
        }

        public static void MostrarAvisos()
        {
            if (!Iniciada) return;
            bool urgente = false;
            var avisos = new List<string>();
            foreach (var tabela in TabelaRegistos.Activos)
            {
                bool urgenteTabela;
                string avisoTabela = tabela.Produto.AvisoBalao(tabela, out urgenteTabela);
                // Any table reporting urgency switches the balloon to the warning icon.
                if (urgenteTabela) urgente = true;
                if (avisoTabela != "") avisos.Add(avisoTabela);
            }
            // No balloon appears when no table has warnings.
            if (avisos.Count == 0) return;
            Icone.BalloonTipIcon = urgente ? ToolTipIcon.Warning : ToolTipIcon.Info;
            Icone.BalloonTipTitle = Programa.Titulo;
            String textoAviso = String.Join("\n", avisos.ToArray());
            // Balloon text is capped at 255 characters by keeping 252 and adding "...".
            if (textoAviso.Length > 255) textoAviso = textoAviso.Substring(0, 255 - 3).TrimEnd() + "...";
            Icone.BalloonTipText = textoAviso;
            Icone.ShowBalloonTip(10000);
        }

        private static String DicaToolTip()
        {
            var avisos = new List<String>();
            foreach (var tabela in TabelaRegistos.Activos)
            {
                string aviso = tabela.Produto.DicaToolTip(tabela);
                if (aviso != "") avisos.Add(aviso);
            }
            // Fallback tip when no open table reports anything.
            if (avisos.Count == 0) return "Gestor de Arguidos - Sem prazos a expirar";
            return String.Join("; ", avisos.ToArray());
        }
    }
}
