/*
 * Tests of the main window as Main opens it after the set-up: one tab per register with the grid
 * filling it, the count under the grid, the alert colours of rows and tabs, the date picker over
 * a date cell, sorting by a date column's header, the tray's text and balloon, the five-minute
 * timer, printing the grid through ClsPrint, and closing, which saves every register and removes
 * the tray icon or hides the window in the tray.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GestorMedidasCoaccao.Testes
{
    /// <summary>
    /// Each test seeds the registers through Ambiente.Preparar, optionally with CSV text for the
    /// measures or the detainees, and most open the main window with Ambiente.Mostrar. Controls are
    /// found by their names with Ambiente.Controlo, and Ambiente.Esperar is called after each
    /// action so the window's queued handling has run before anything is asserted.
    /// </summary>
    public class JanelaPrincipalTests
    {
        [Fact]
        public void AbreUmSeparadorPorRegistoComAGrelhaAOcupaLo()
        {
            Ambiente.Preparar();
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            {
                TabControl separadores = Ambiente.Controlo<TabControl>(janela, "separadores");
                DataGridView grelha = Ambiente.Controlo<DataGridView>(janela, "tabelaVisualRegistos");
                // Tab titles follow the order of the registers: measures first, then detainees.
                Assert.Equal(new[] { "Medidas de Coacção", "Presos" }, separadores.TabPages.Cast<TabPage>().Select(p => p.Text));
                // There is a single grid, and it starts parented to the first tab page.
                Assert.Same(separadores.TabPages[0], grelha.Parent);
                // "Filling the tab" is checked loosely, with integer arithmetic: a tab control 800
                // pixels wide gives 800 * 9 / 10 = 720, so the grid must be wider than 720.
                Assert.True(grelha.Width > separadores.Width * 9 / 10);
                // The columns must cover the grid's width, less 2 pixels for the border, so no
                // empty strip is left at the right.
                Assert.True(grelha.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width) >= grelha.Width - 2);

                // mudar de separador leva a grelha e liga-a ao outro registo
                separadores.SelectedIndex = 1;
                // Without this wait the tab change has not yet been handled, and the grid would
                // still sit on the first page.
                Ambiente.Esperar();
                Assert.Same(separadores.TabPages[1], grelha.Parent);
                // After the switch the grid is bound to the detainees' DataTable object itself.
                Assert.Same(Ambiente.Presos.Tabela, grelha.DataSource);
                // Index 4 is the detainees' fifth column, after Arguido, Processo, Juízo and Data
                // Libertação.
                Assert.Equal("Mandados Emitidos", grelha.Columns[4].Name);
            }
        }

        [Fact]
        public void AContagemSegueAsLinhasAoAdicionarEAoFiltrar()
        {
            // Two seeded rows, so the label starts at 2.
            Ambiente.Preparar(medidas: "Arguido,Processo\nAna,1/26\nRui,2/26\n");
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            {
                Label contagem = Ambiente.Controlo<Label>(janela, "legendaContagem");
                DataGridView grelha = Ambiente.Controlo<DataGridView>(janela, "tabelaVisualRegistos");
                Assert.Equal("2 medidas coactivas", contagem.Text);

                // Adding a row raises the count and moves the current cell to the new row, opened
                // for editing.
                Ambiente.Controlo<Button>(janela, "adicionar").PerformClick();
                Ambiente.Esperar();
                Assert.Equal("3 medidas coactivas", contagem.Text);
                // CurrentCellAddress is (column, row), so (0, 2) is the first cell of the third
                // row, the one just added.
                Assert.Equal(new Point(0, 2), grelha.CurrentCellAddress);
                Assert.True(grelha.IsCurrentCellInEditMode);

                // o filtro aplica-se a todos os registos
                TextBox filtro = Ambiente.Controlo<TextBox>(janela, "filtro");
                // The filter box gets focus before its text changes, as it would when a user
                // types.
                filtro.Focus();
                filtro.Text = "Rui";
                Ambiente.Esperar();
                // While a filter is set, the label counts matches instead of rows, so one match
                // reads "1 resultado".
                Assert.Equal("1 resultado", contagem.Text);
                Assert.Equal("Rui", grelha.Rows[0].Cells[0].Value);
                // The measures tab is showing, yet the detainees' view also gets the filter, as a
                // LIKE pattern.
                Assert.Contains("LIKE '%Rui%'", Ambiente.Presos.Tabela.DefaultView.RowFilter);

                // Clearing the filter brings back the full count, including the row added above.
                Ambiente.Controlo<Button>(janela, "limparFiltro").PerformClick();
                Ambiente.Esperar();
                Assert.Equal("3 medidas coactivas", contagem.Text);
            }
        }

        [Fact]
        public void UmaLinhaExpiradaFicaVermelhaEOSeparadorDoSeuRegistoTambem()
        {
            Ambiente.Preparar(presos: "Arguido,Processo,Data Libertação\nEva,2/20," + Ambiente.Dia(-3) + "\nRui,3/20," + Ambiente.Dia(0, 6) + "\n");
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            {
                // The test casts to SeparadoresPlanos because the tab headers are drawn by that
                // control.
                SeparadoresPlanos separadores = Ambiente.Controlo<SeparadoresPlanos>(janela, "separadores");
                // Tab 1 is the detainees' header, checked while the measures tab is still
                // selected, so its colour cannot come from rows on screen.
                Rectangle aba = separadores.GetTabRect(1);
                using (Bitmap imagem = new Bitmap(separadores.Width, separadores.Height))
                {
                    separadores.DrawToBitmap(imagem, new Rectangle(Point.Empty, separadores.Size));
                    // Colours are compared with ToArgb because Color equality also compares how a
                    // colour was created: GetPixel returns an unnamed colour that never equals
                    // Color.Red. The sample point is 3 pixels inside the header's left edge, at
                    // half its height.
                    Assert.Equal(Color.Red.ToArgb(), imagem.GetPixel(aba.X + 3, aba.Y + aba.Height / 2).ToArgb());
                }

                separadores.SelectedIndex = 1;
                Ambiente.Esperar();
                DataGridView grelha = Ambiente.Controlo<DataGridView>(janela, "tabelaVisualRegistos");
                // The grid is painted into a bitmap that is then thrown away, so painting has
                // happened before the row colours are read.
                using (Bitmap imagem = new Bitmap(grelha.Width, grelha.Height))
                    grelha.DrawToBitmap(imagem, new Rectangle(Point.Empty, grelha.Size));
                // The row style holds Color.Red itself, so a direct comparison works here.
                Assert.Equal(Color.Red, grelha.Rows[0].DefaultCellStyle.BackColor);
                Assert.NotEqual(Color.Red, grelha.Rows[1].DefaultCellStyle.BackColor);
            }
        }

        [Fact]
        public void ODiaEscolhidoNoSelectorVaiParaACelulaERecalculaALinha()
        {
            // Dates are dd/MM/yyyy, so "01/02/2026" is 1 February 2026, as the picker's value
            // below confirms.
            Ambiente.Preparar(medidas: "Arguido,Processo,Fase,Data Aplicação\nAna,1/26,Julgamento,01/02/2026\n");
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            {
                DataGridView grelha = Ambiente.Controlo<DataGridView>(janela, "tabelaVisualRegistos");
                grelha.CurrentCell = grelha[(int)TabelaMedidas.Indices.DataAplicacao, 0];
                // Editing a date cell hosts a DateTimePicker inside the grid's Controls, and
                // Single requires exactly one of them.
                grelha.BeginEdit(true);
                DateTimePicker selector = grelha.Controls.OfType<DateTimePicker>().Single();
                Assert.Equal(new DateTime(2026, 2, 1), selector.Value);

                // Setting the picker's value writes it into the cell in short form and
                // recalculates the row at once, without ending the edit.
                selector.Value = new DateTime(2026, 3, 10);
                Assert.Equal("10/03/2026", grelha.CurrentCell.Value.ToString());
                // From the new application date of 10/03/2026 in the Julgamento phase, the end
                // date lands 14 months later, on 10/05/2027, and the next review 3 months later,
                // on 10/06/2026, which is shown as a holiday.
                Assert.Equal("Seg, 10/05/2027", grelha[(int)TabelaMedidas.Indices.Extincao, 0].Value.ToString());
                Assert.Equal("Qua, 10/06/2026 (Feriado)", grelha[(int)TabelaMedidas.Indices.ProximaRevisao, 0].Value.ToString());

                // a última revisão não pode ser anterior à aplicação
                grelha.CurrentCell = grelha[(int)TabelaMedidas.Indices.UltimaRevisao, 0];
                // The same picker is reused for the last-review cell.
                grelha.BeginEdit(true);
                // Its minimum becomes the application date, so no earlier review can be chosen.
                Assert.Equal(new DateTime(2026, 3, 10), selector.MinDate);
            }
        }

        [Fact]
        public void OCabecalhoDeUmaDataOrdenaPeloDiaEInverteNoSegundoClique()
        {
            // By day the order is B (Dec 2026), A (Jan 2027), C (Mar 2027). Sorting the text would
            // give B, C, A instead, so the first assertion tells the two sorts apart.
            Ambiente.Preparar(presos: "Arguido,Data Libertação\nA,10/01/2027\nB,01/12/2026\nC,05/03/2027\n");
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            {
                Ambiente.Controlo<TabControl>(janela, "separadores").SelectedIndex = 1;
                Ambiente.Esperar();
                DataGridView grelha = Ambiente.Controlo<DataGridView>(janela, "tabelaVisualRegistos");
                // OnColumnHeaderMouseClick is protected, so the header click is raised through
                // reflection.
                MethodInfo cliqueNoCabecalho = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
                // Row index -1 is the header row, and the column is the release date.
                object[] clique = { new DataGridViewCellMouseEventArgs((int)TabelaPresos.Indices.DataLibertacao, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) };

                cliqueNoCabecalho.Invoke(grelha, clique);
                Ambiente.Esperar();
                // The first click sorts ascending by the real day.
                Assert.Equal("BAC", string.Concat(grelha.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value)));
                cliqueNoCabecalho.Invoke(grelha, clique);
                Ambiente.Esperar();
                // A second click on the same header reverses the order.
                Assert.Equal("CAB", string.Concat(grelha.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value)));
            }
        }

        [Fact]
        public void ABandejaMostraOPiorAlertaEOQueEstaEmAlerta()
        {
            Ambiente.Preparar(medidas: "Arguido,Processo,Fase,Data Aplicação,Última Revisão\nAna,1/26,Inquérito," + Ambiente.Dia(10, -4) + "," + Ambiente.Dia(0) + "\n",
                presos: "Arguido,Processo,Data Libertação\nEva,2/20," + Ambiente.Dia(-3) + "\n");
            // The new yellow warning of 20 days only reaches the alerts after every register is
            // recalculated on the next line.
            Ambiente.Medidas.DiasAlertaAmarelo = new Prazo(20);
            TabelaRegistos.RecalcularTodas();
            using (NotifyIcon icone = new NotifyIcon())
            {
                // Iniciar only needs a NotifyIcon, so the tray is tested without opening any
                // window.
                Bandeja.Iniciar(icone);
                // o texto da bandeja tem no máximo 63 caracteres
                Assert.Equal("1 medida expira nos próximos 20 dias; 1 preso tem a libertaç...", icone.Text);
                // The icon shows the worst alert across both registers; here it is the detainee
                // whose release date has passed.
                Assert.Same(Icones.Obter(Alertas.Tipo.Expirado), icone.Icon);
                Assert.Equal(ToolTipIcon.Warning, icone.BalloonTipIcon);
                // The balloon has one line per register in alert, with the measures first.
                Assert.Equal("A medida coactiva de 1 processo expira em menos de 20 dias.", icone.BalloonTipText.Split('\n')[0]);
                Assert.StartsWith("A libertação de Eva, do processo 2/20, estava marcada para ", icone.BalloonTipText.Split('\n')[1]);
            }
        }

        [Fact]
        public void OTemporizadorGuardaTudoERecalculaOsAlertasNumDiaNovo()
        {
            // With 30 days to go and the default warning, Eva starts with no alert.
            Ambiente.Preparar(presos: "Arguido,Processo,Data Libertação\nEva,2/20," + Ambiente.Dia(30) + "\n");
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            {
                DataRow eva = Ambiente.Presos.Tabela.Rows[0];
                // The row is changed directly in the DataTable, with no recalculation.
                eva["Processo"] = "3/20";
                ((Data)eva["Data Libertação"]).Dia = DateTime.Today.AddDays(-1);
                // Changing the DataRow does not refresh the alerts, so they still show none even
                // though the release date is now past.
                Assert.Equal(Alertas.Tipo.Nenhum, Ambiente.Presos.Alertas.Actual());

                // a última actualização foi ontem
                typeof(JanelaPrincipal).GetField("UltimaActualizacao", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, DateTime.Now.AddDays(-1));
                // The timer's handler is invoked directly instead of waiting five minutes, with a
                // null sender.
                typeof(JanelaPrincipal).GetMethod("Temporizador", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new object[] { null, EventArgs.Empty });
                // The tick saved the pending change to the detainees' file.
                Assert.Contains("Eva,3/20", File.ReadAllText("presos.csv"));
                // Because the last update was on another day, the tick also recalculated, and the
                // release date of yesterday is now expired.
                Assert.Equal(Alertas.Tipo.Expirado, Ambiente.Presos.Alertas.Actual());
            }
        }

        [Fact]
        public void ImprimirDaUmaPaginaComOCabecalhoECadaLinhaDoRegisto()
        {
            Ambiente.Preparar(medidas: "Arguido,Processo\nAna,1/26\nRui,2/26\nEva,3/26\n");
            using (JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal()))
            using (Bitmap pagina = new Bitmap(1169, 827))
            using (Graphics grafico = Graphics.FromImage(pagina))
            {
                // como Imprimir... a junta; a página vai para uma imagem, como numa pré-visualização
                Type impressao = typeof(JanelaPrincipal).Assembly.GetType("ClsPrint");
                // ClsPrint is looked up by name in the program's assembly. It is built from the
                // grid, a title, an empty string and the footer text.
                object imprimir = Activator.CreateInstance(impressao, Ambiente.Controlo<DataGridView>(janela, "tabelaVisualRegistos"), "Medidas de Coacção", "", "Total: 3 medidas coactivas");
                // Its private PrintDocument is taken so its print events can be raised by hand.
                PrintDocument documento = (PrintDocument)impressao.GetField("_printDocument", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(imprimir);
                documento.PrintController = new PreviewPrintController();
                // A white page ensures that only what the page handler draws counts as dark.
                grafico.Clear(Color.White);
                // o que PrintDocument.Print faz, sem procurar a impressora, que o Mono exige instalada
                PrintPageEventArgs argumentos = new PrintPageEventArgs(grafico, new Rectangle(50, 50, 1069, 727), new Rectangle(0, 0, 1169, 827), null);
                // OnBeginPrint is raised before OnPrintPage, in the order Print uses, so any
                // per-job set-up has run before the page is drawn.
                typeof(PrintDocument).GetMethod("OnBeginPrint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(documento, new object[] { new PrintEventArgs() });
                typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(documento, new object[] { argumentos });
                // Three rows fit on one page, so no further page is asked for.
                Assert.False(argumentos.HasMorePages);
                // o cabeçalho e as três linhas, cada um com o seu texto
                Assert.Equal(new[] { true, true, true, true }, FaixasComTexto(pagina, 52));
            }
        }

        // desce pela margem esquerda da tabela, onde cada traço horizontal abre o cabeçalho ou uma linha;
        // uma faixa tem texto quando, a meia altura, há escuro onde não passa nenhum traço vertical
        static bool[] FaixasComTexto(Bitmap pagina, int x)
        {
            // A pixel counts as dark when its brightness is below one half.
            Func<int, int, bool> escuro = (px, py) => pagina.GetPixel(px, py).GetBrightness() < 0.5f;
            // A rule starts where a dark pixel has a light pixel above it; the range starts at 1
            // so that y - 1 always exists. A rule several pixels thick therefore counts once.
            int[] tracos = Enumerable.Range(1, pagina.Height - 1).Where(y => escuro(x, y) && !escuro(x, y - 1)).ToArray();
            // Each rule is paired with the next to form a band, so five rules give four bands. A
            // band has text if some pixel at its mid-height is dark while the pixel two below its
            // top rule in the same column is light. This leaves out vertical rules, which are dark
            // along the whole height of the band.
            return tracos.Zip(tracos.Skip(1), (cima, baixo) => Enumerable.Range(x, pagina.Width - x).Any(px => escuro(px, (cima + baixo) / 2) && !escuro(px, cima + 2))).ToArray();
        }

        [Fact]
        public void FecharEscondeNaBandejaOuGuardaTodosOsRegistos()
        {
            // The options lambda turns on closing to the tray before the window is shown.
            Ambiente.Preparar(presos: "Arguido,Processo,Data Libertação\nEva,2/20,01/02/2027\n", opcoes: v => v.fecharParaBandeja = true);
            // There is no using block here, because the second Close disposes the window itself.
            JanelaPrincipal janela = Ambiente.Mostrar(new JanelaPrincipal());
            // An unsaved change, used to see whether a close writes the file.
            Ambiente.Presos.Tabela.Rows[0]["Processo"] = "9/20";
            // o Mono não liberta a janela de Application.Run: o ícone da bandeja tem de ir no próprio fecho
            bool iconeLargado = false, iconeLargadoNoFecho = false;
            ((NotifyIcon)typeof(JanelaPrincipal).GetField("iconeBandeja", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(janela)).Disposed += (s, e) => iconeLargado = true;
            // The flag records, at FormClosed, whether the tray icon was already disposed. This
            // proves the icon goes during the close itself, not at some later point.
            janela.FormClosed += (s, e) => iconeLargadoNoFecho = iconeLargado;

            // With closing to the tray on, Close only hides the window: it is not disposed, the
            // icon stays, and nothing is saved.
            janela.Close();
            Ambiente.Esperar();
            Assert.False(janela.IsDisposed);
            Assert.False(janela.Visible);
            Assert.False(iconeLargado);
            Assert.DoesNotContain("9/20", File.ReadAllText("presos.csv"));

            // Definir changes the option while the window is open.
            Ambiente.Definir(fecharParaBandeja: false);
            janela.Close();
            Ambiente.Esperar();
            // This time Close really closes: the window is disposed, the icon was released before
            // FormClosed, and the pending change is saved.
            Assert.True(janela.IsDisposed);
            Assert.True(iconeLargadoNoFecho);
            Assert.Contains("9/20", File.ReadAllText("presos.csv"));
        }
    }
}
