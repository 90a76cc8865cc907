/*
 * Builds the options dialog. The constructor pairs each active CSV table in TabelaRegistos.Activos
 * with one set of designer controls by index, fills them from Opcoes and the tables, keeps each
 * red counter at or below its yellow partner, and then moves controls by hand so the layout holds
 * at any DPI. The arrays textosFicheiro, botoesFicheiro, legendasFicheiro, numerosAmarelo and
 * numerosVermelho share that index with TabelaRegistos.Activos, which is how the file buttons and
 * the yellow-counter handler find their row. Nothing is written back until OK, which packs every
 * field into one Opcoes.Definir call, and Cancel only closes. The About group shows the entry
 * assembly's version and an icon for the current worst alert, converted once per alert type into a
 * static cache shared by every instance.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace GestorMedidasCoaccao
{
    /// <summary>
    /// Janela para definir opções avançadas
    /// </summary>
    public partial class JanelaOpcoes : Form
    {
        /// <summary>
        /// Tamanho do ícone: 64 ou 128
        /// </summary>
        private static int TamanhoIcone;
        /// <summary>
        /// Caixas de texto do dialogo, uma por cada tipo de CSV
        /// </summary>
        private TextBox[] textosFicheiro;
        /// <summary>
        /// Botoões da localização do ficheiro, um por cada tipo de CSV
        /// </summary>
        private Button[] botoesFicheiro;
        /// <summary>
        /// Legendas do diálogo da localização do ficheiro, uma por cada tipo de CSV
        /// </summary>
        private Label[] legendasFicheiro;
        /// <summary>
        /// Contadores e respectivos limites amarelos, um par por cada tipo de CSV
        /// </summary>
        private NumericUpDown[] numerosAmarelo;
        /// <summary>
        /// Contadores e respectivos limites vermelhos, um par por cada tipo de CSV
        /// </summary>
        private NumericUpDown[] numerosVermelho;
        /// <summary>
        /// Bitmaps para cada um dos 4 ícones
        /// </summary>
        private static Bitmap[] BitmapsIcone = new Bitmap[4];
        /// <summary>
        /// Último tipo de ícone carregado
        /// </summary>
        private Alertas.Tipo iconeAlertaActual = Alertas.Tipo.Nenhum;

        /// <summary>
        /// Cria o diálogo do formulário, capaz de definir opções do programa
        /// </summary>
        public JanelaOpcoes()
        {
            // InitializeComponent must run first because the arrays built below hold the
            // designer's controls. The rest of the constructor also depends on order:
            // PopularFormulario loads values before PopularLimitesPares ties each red maximum to
            // its yellow value, and EndurecerLayout runs last so it measures labels after their
            // texts, such as the per-product file captions and the version line, are in place.
            InitializeComponent();
            // Arrays do número de CSVs
            int c = TabelaRegistos.Activos.Count;
            // Every array is sized to TabelaRegistos.Activos.Count, so index i in any of them
            // refers to the same CSV table.
            textosFicheiro = new TextBox[c];
            botoesFicheiro = new Button[c];
            legendasFicheiro = new Label[c];
            numerosAmarelo = new NumericUpDown[c];
            numerosVermelho = new NumericUpDown[c];
            // Atribuir cada controlo ao index do objecto CSV correspondente
            for (int i = 0; i < c; i++)
            {
                // Only the key "medidas" selects the medidas controls; every other key, whatever
                // it is, is bound to the presos controls.
                if (TabelaRegistos.Activos[i].Produto.Chave == "medidas")
                {
                    textosFicheiro[i] = textoFicheiroMedidas;
                    botoesFicheiro[i] = botaoEscolherFicheiroMedidas;
                    legendasFicheiro[i] = legendaFicheiroMedidas;
                    numerosAmarelo[i] = numeroAlertaAmareloMedidas;
                    numerosVermelho[i] = numeroAlertaVermelhoMedidas;
                }
                else
                {
                    textosFicheiro[i] = textoFicheiroPresos;
                    botoesFicheiro[i] = botaoEscolherFicheiroPresos;
                    legendasFicheiro[i] = legendaFicheiroPresos;
                    numerosAmarelo[i] = numeroAlertaAmareloPresos;
                    numerosVermelho[i] = numeroAlertaVermelhoPresos;
                }
                // The caption comes from the product. The button Tag assigned next replaces the
                // designer's string "0" or "1" with the boxed int i, which
                // BotaoEscolherFicheiro_Click unboxes with an (int) cast that would throw on a
                // string.
                legendasFicheiro[i].Text = TabelaRegistos.Activos[i].Produto.LegendaFicheiro;
                // Guardar índice da entrada do array no conteúdo do botão como uma tag
                botoesFicheiro[i].Tag = i;
            }
            // Versão
            legendaVersao.Text = "Gestor de Arguidos v" + VersaoAssembly();
            // Evitar a inconsistência de fontes Microsoft Sans Serif e Segoe UI ao copiar o form para um MDI
            Font = SystemFonts.DefaultFont;
            // Adaptar o tamanho do ícone sempre em versão dipi=100%
            if (TamanhoIcone == 0)
                TamanhoIcone = grupoSobre.Size.Height < 100 ? 64 : 128;
            // Obter a tabela com maior alerta neste momento sobrepondo outros tipos de alerta
            iconeAlertaActual = TabelaRegistos.PiorAlerta();
            // Carregar a imagem na barra de ferramentas
            CarregarIcone();
            // Todas as escolhas viradas para o sistema de ficheiros tem auto-completar
            foreach (TextBox t in textosFicheiro)
            {
                // SuggestAppend with the FileSystem source offers path completions as the user
                // types in each file box.
                t.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                t.AutoCompleteSource = AutoCompleteSource.FileSystem;
            }
            // Carregar os valores com a configuração actual
            PopularFormulario();
            // Actualizar restrições de limites mínimos vs máximos
            PopularLimitesPares();
            // Não confiar no designer que não garante o alinhamento
            EndurecerLayout();
        }

        /// <summary>
        /// Versão do programa, definida nas propriedades do assemblado
        /// </summary>
        /// <returns>Versão na forma: 1.0.0</returns>
        private static string VersaoAssembly()
        {
            // GetEntryAssembly can return null when there is no managed entry point, and the
            // exception that follows is caught below like any other.
            try
            {
                // Assemblado principal
                var asm = System.Reflection.Assembly.GetEntryAssembly();
                // Nome incluido versão
                var asmNome = asm.GetName();
                // Apenas a versão no formato "major.minor.build"
                return asmNome.Version.ToString(3);
            }
            catch (Exception)
            {
                // Any failure yields this text instead of a number, so the version label always
                // gets some value.
                return "desconhecida";
            }
        }

        /// <summary>
        /// O Visual Studio para linux não calcula a localização final dos elementos no formulário para DipI
        /// superiores a 100%, nomeadamente os sub-botões sob a caixa de texto de localização de ficheiros e
        /// as caixas de texto que empurram os sufixos das linhas por causa do tamanho dos respectivos rótulos
        /// </summary>
        private void EndurecerLayout()
        {
            // Forçar cálculo duro
            PerformLayout();
            // Empurrar as caixas de texto para a esquerda dos rótulos das linhas de alerta
            EmpurrarLinhaAlerta(legendaAlertaAmarelo1Medidas, numeroAlertaAmareloMedidas, legendaAlertaAmarelo2Medidas);
            // With the designer sizes, the call above moves the yellow counter from 268 to
            // 4+260+6=270 and its suffix to 270+50+4=324. This one takes the 297-wide red caption
            // ending at 301 and moves the counter to 307 and the suffix to 361.
            EmpurrarLinhaAlerta(legendaAlertaVermelho1Medidas, numeroAlertaVermelhoMedidas, legendaAlertaVermelho2Medidas);
            EmpurrarLinhaAlerta(legendaAlertaAmarelo1Presos, numeroAlertaAmareloPresos, legendaAlertaAmarelo2Presos);
            EmpurrarLinhaAlerta(legendaAlertaVermelho1Presos, numeroAlertaVermelhoPresos, legendaAlertaVermelho2Presos);
            // The hour row follows the same rule, keeping the repeat-interval counter and its
            // suffix clear of the longer caption on its left.
            EmpurrarLinhaAlerta(legendaHorasAlerta1, numeroHorasAlerta, legendaHorasAlerta2);
            // Redistribuir separadores verticais em função de anteriores reposicionamentos
            separadorAlertasTipos.Top = MeioEntre(Math.Max(numeroAlertaVermelhoMedidas.Bottom, Math.Max(legendaAlertaVermelho1Medidas.Bottom, legendaAlertaVermelho2Medidas.Bottom)), Math.Min(numeroAlertaAmareloPresos.Top, Math.Min(legendaAlertaAmarelo1Presos.Top, legendaAlertaAmarelo2Presos.Top)));
            // Each separator is centred in the gap between the lowest bottom of the row above and
            // the highest top of the row below. Only Left values changed before this, so the tops
            // are still the designer's: 60 and 70 give 65 for separadorAlertasTipos.
            separadorAlertasBandeja.Top = MeioEntre(Math.Max(numeroAlertaVermelhoPresos.Bottom, Math.Max(legendaAlertaVermelho1Presos.Bottom, legendaAlertaVermelho2Presos.Bottom)), Math.Min(numeroHorasAlerta.Top, Math.Min(legendaHorasAlerta1.Top, legendaHorasAlerta2.Top)));
            // Checkboxes da esquerda e da direita não podem estar a menos de 8 pixéis da respectiva parceira
            checkMinimizarParaBandeja.Left = Math.Max(checkMinimizarParaBandeja.Left, checkIniciarComWindows.Right + 8);
            // Same 8-pixel rule for the second row. With the designer sizes the first rule keeps
            // 184, because 4+133+8=145.
            checkFecharParaBandeja.Left = Math.Max(checkFecharParaBandeja.Left, checkIniciarMinimizado.Right + 8);
            // Caixas de texto do diálogo do ficheiro não usam auto-size
            foreach (Label l in legendasFicheiro)
                l.AutoSize = true;
            // Calendário nunca pode estar colado ao rótulo "feriados fixos" e deslocar para direita se DipI>100%
            var topoMinimo = legendaFeriadosFixos.Bottom + 4;
            // With the designer values the caption ends at 18+13=31, so topoMinimo is 35 and the
            // calendar at 24 moves down to 35.
            if (calendarioFeriados.Top < topoMinimo)
                calendarioFeriados.Top = topoMinimo;
            // Cada feriado que contenha um rótulo desloca todos os checkboxes de forma a que cada um arrume este
            var deslocamentoHorizontal = calendarioFeriados.Right + 8 - legendaFeriadosMoveis.Left;
            // deslocamentoHorizontal is how far the calendar's right edge plus an 8-pixel gap
            // reaches into the movable-holiday column. Every control in that column shifts right
            // by the same amount, so they stay aligned with each other.
            if (deslocamentoHorizontal > 0)
            {
                legendaFeriadosMoveis.Left += deslocamentoHorizontal;
                checkIncluirPascoa.Left += deslocamentoHorizontal;
                checkIncluirCarnaval.Left += deslocamentoHorizontal;
                checkIncluirCorpoDeus.Left += deslocamentoHorizontal;
                checkIncluirSextaFeiraSanta.Left += deslocamentoHorizontal;
                botaoReporFeriados.Left += deslocamentoHorizontal;
            }
            // Grupo Geral: Inclui o botão de cada ficheiro
            grupoGeral.Width = Math.Max(grupoGeral.Width, botaoEscolherFicheiroMedidas.Right + 4);
            // A group only grows here: its width becomes the larger of its current width and what
            // its rightmost child needs plus a margin.
            grupoGeral.Width = Math.Max(grupoGeral.Width, botaoEscolherFicheiroPresos.Right + 4);
            // Grupo Alertas: Inclui a legenda da última linha, as horas anti-flood da bandeja e os contadores da segunda coluna
            grupoAlertas.Width = Math.Max(grupoAlertas.Width, Math.Max(legendaAlertaVermelho2Medidas.Right, Math.Max(legendaAlertaVermelho2Presos.Right, numeroHorasAlerta.Right)) + 5);
            // Grupo Feriados: Inclui o botão Repor Feriados
            grupoFeriados.Width = Math.Max(grupoFeriados.Width, botaoReporFeriados.Right + 15);
            // Grupo Sobre: Inclui o ícone à direita de todos os rótulos e a ligação da esquerda (refiro-me ao rótulo com tamanho expandido)
            grupoSobre.Width = Math.Max(grupoSobre.Width, imagemIcone.Right + 7);
            // Alargar todos os grupos para ficarem do mesmo tamanho
            var larguraGrupos = Math.Max(grupoGeral.Width, Math.Max(grupoAlertas.Width, Math.Max(grupoFeriados.Width, grupoSobre.Width)));
            // All four groups take the widest width. For example, if the red suffix ends at
            // 361+35=396, grupoAlertas becomes 401 and the other three are widened to 401 too.
            grupoSobre.Width = grupoFeriados.Width = grupoAlertas.Width = grupoGeral.Width = larguraGrupos;
            // Separadores horizontais não dependem do DipI e expandem apenas para encostar aos lados dos Grupos
            separadorGeral.Width = grupoGeral.Width - 2 * separadorGeral.Left;
            // Separators span the group minus equal left and right insets, so a 401-wide group
            // gives 401−2×4=393.
            separadorAlertasBandeja.Width = separadorAlertasTipos.Width = grupoAlertas.Width - 2 * separadorAlertasTipos.Left;
            // Posicionar o ícone a encostar ao lado direito do grupo
            imagemIcone.Left = grupoSobre.Width - imagemIcone.Width - 7;
            // Caixas de entrada de ficheiros devem ter o mesmo tamanho que encoste aos botões
            // É o primeiro controlo que tem de ser redimensionado antes do ClientSize passar a ser a soma de todos os grupos
            botaoEscolherFicheiroMedidas.Left = grupoGeral.Width - botaoEscolherFicheiroMedidas.Width - 4;
            // The button sits 4 pixels from the group's right edge and the text box fills the
            // space up to 4 pixels before it. With width 401 the button goes to 401−101−4=296 and
            // the box becomes 296−4−4=288 wide.
            textoFicheiroMedidas.Width = botaoEscolherFicheiroMedidas.Left - textoFicheiroMedidas.Left - 4;
            botaoEscolherFicheiroPresos.Left = grupoGeral.Width - botaoEscolherFicheiroPresos.Width - 4;
            textoFicheiroPresos.Width = botaoEscolherFicheiroPresos.Left - textoFicheiroPresos.Left - 4;
            // Reposicionar todos os grupos para dar a mesma margem em simultâneo
            ClientSize = new System.Drawing.Size(grupoGeral.Left * 2 + grupoGeral.Width, ClientSize.Height);
            // Botões OK e Cancelar ainda dependem do tamanho final do form
            botaoCancelar.Left = ClientSize.Width - botaoCancelar.Width - 8;
            // The form width set just above is the group width plus the group's left offset on
            // both sides, 9+401+9=419. Cancel sits 8 pixels from the right edge and OK 4 pixels to
            // its left.
            botaoOK.Left = botaoCancelar.Left - 4 - botaoOK.Width;
            // Botões OK e Cancelar e grupo sobre só ficam alinhados à vertical depois de redimensionar o grupo Feriados para que os botões caibam nele.
            int deslocamentoVertical = grupoFeriados.Top + Math.Max(calendarioFeriados.Bottom, botaoReporFeriados.Bottom) + 6 - grupoSobre.Top;
            // deslocamentoVertical compares, in form coordinates, the lowest point of the calendar
            // or the reset button plus 6 pixels with the top of the About group. For example, a
            // calendar ending at 200 inside a group at 327 gives 327+200+6−524=9.
            if (deslocamentoVertical > 0)
            {
                // A positive deslocamentoVertical grows the holiday group and pushes everything
                // below it (the About group, both buttons and the client height) down by the same
                // amount, so the gaps are kept. When it is zero or negative nothing moves.
                grupoFeriados.Height += deslocamentoVertical;
                grupoSobre.Top += deslocamentoVertical;
                botaoOK.Top += deslocamentoVertical;
                botaoCancelar.Top += deslocamentoVertical;
                ClientSize = new System.Drawing.Size(ClientSize.Width, ClientSize.Height + deslocamentoVertical);
            }
        }

        /// <summary>
        /// Separador vertical para ficar entre dois controlos
        /// </summary>
        /// <param name="fundoDaLinhaDeCima">Fundo do controlo da linha de cima</param>
        /// <param name="topoDaLinhaDeBaixo">Topo do controlo da linha de baixo</param>
        /// <returns></returns>
        private static int MeioEntre(int fundoDaLinhaDeCima, int topoDaLinhaDeBaixo)
        {
            // Integer division rounds down for odd sums: 60 and 71 give 65.
            return (fundoDaLinhaDeCima + topoDaLinhaDeBaixo) / 2;
        }

        /// <summary>
        /// Empurrar para a direita os contadores e sufixos das linhas de alerta de acordo com o texto das legendas
        /// </summary>
        /// <param name="legenda">Legenda de alerta</param>
        /// <param name="contador">Contador de alerta</param>
        /// <param name="sufixo">Sufixo de alerta</param>
        private static void EmpurrarLinhaAlerta(Label legenda, NumericUpDown contador, Label sufixo)
        {
            // Controls only move rightwards: a counter already 6 pixels clear of its caption keeps
            // its place. The suffix is then kept 4 pixels past the counter's possibly new right
            // edge, so the two statements must run in this order.
            contador.Left = Math.Max(contador.Left, legenda.Right + 6);
            sufixo.Left = Math.Max(sufixo.Left, contador.Right + 4);
        }

        /// <summary>
        /// Limites máximos e mínimos dos contadores têm de respeitar os pares amarelo<->vermelho em qualquer ponto
        /// </summary>
        private void PopularLimitesPares()
        {
            // Relies on numerosAmarelo and numerosVermelho having the same length and order, both
            // built from TabelaRegistos.Activos.
            for (int i = 0; i < numerosAmarelo.Length; i++)
            {
                // Each red counter's ceiling is its yellow value, and NumericUpDown pulls a higher
                // red value down to it. This repeats what NumeroAlertaAmarelo_ValueChanged does,
                // covering yellow values that did not change during loading and so fired no event.
                numerosVermelho[i].Maximum = numerosAmarelo[i].Value;
                // Lowering the minimum to the yellow value when needed keeps Minimum no greater
                // than Maximum.
                numerosVermelho[i].Minimum = Math.Min(numerosVermelho[i].Minimum, numerosAmarelo[i].Value);
            }
        }

        /// <summary>
        /// Popula todos os campos do formulário a partir da configuração do programa
        /// </summary>
        private void PopularFormulario()
        {
            // Carregar opções globais para a interface
            checkIniciarComWindows.Checked = Opcoes.IniciarComWindows;
            checkIniciarMinimizado.Checked = Opcoes.IniciarMinimizado;
            checkMinimizarParaBandeja.Checked = Opcoes.MinimizarParaBandeja;
            checkFecharParaBandeja.Checked = Opcoes.FecharParaBandeja;
            // Stored hours are clamped into the counter's range before assigning, because setting
            // Value outside Minimum..Maximum throws. With the default 0–100 range, a stored 150
            // shows as 100 and −5 as 0.
            numeroHorasAlerta.Value = Math.Min(numeroHorasAlerta.Maximum, Math.Max(numeroHorasAlerta.Minimum, (decimal)Opcoes.BandejaHorasAlerta));
            checkIncluirPascoa.Checked = Opcoes.IncluirPascoa;
            checkIncluirCarnaval.Checked = Opcoes.IncluirCarnaval;
            checkIncluirCorpoDeus.Checked = Opcoes.IncluirCorpoDeDeus;
            checkIncluirSextaFeiraSanta.Checked = Opcoes.IncluirSextaFeiraSanta;
            // The designer limits the calendar to one fixed year, so the first selection is
            // today's month and day moved into that year. Because that year contains 29 February,
            // this line also works on that day.
            calendarioFeriados.SelectionStart = new DateTime(2024, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0, 0);
            // Holidays are shown as annually bolded dates, which repeat on the same month and day
            // in every year. This bold set is what OK later saves.
            calendarioFeriados.AnnuallyBoldedDates = Opcoes.ListaFeriados;
            // Only one month is visible at a time.
            calendarioFeriados.SetCalendarDimensions(1, 1);
            // Carregar as configurações do XML para os campos de configuração dos CSVs
            for (int i = 0; i < TabelaRegistos.Activos.Count; i++)
            {
                TabelaRegistos t = TabelaRegistos.Activos[i];
                textosFicheiro[i].Text = t.FicheiroCSV;
                // Yellow is assigned before red. When its value changes,
                // NumeroAlertaAmarelo_ValueChanged lowers the red Maximum first, and the red value
                // is then clamped against that new ceiling. For example, a yellow of 10 and a red
                // of 15 load as 10 and 10.
                numerosAmarelo[i].Value = Math.Min(numerosAmarelo[i].Maximum, Math.Max(numerosAmarelo[i].Minimum, (decimal)t.DiasAlertaAmarelo.DiasTotais()));
                numerosVermelho[i].Value = Math.Min(numerosVermelho[i].Maximum, Math.Max(numerosVermelho[i].Minimum, (decimal)t.DiasAlertaVermelho.DiasTotais()));
            }
        }

        /// <summary>
        /// Botão OK para fechar o diálogo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BotaoOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before the try, so it stays OK whichever branch runs below.
            DialogResult = DialogResult.OK;
            try
            {
                // Converter todos os ficheiros numa matriz simples
                string[] ficheiros = textosFicheiro.Select(t => t.Text).ToArray();
                // Dias dos alertas traduzidos de decimal para inteiro
                int[] diasAmarelos = numerosAmarelo.Select(n => decimal.ToInt32(n.Value)).ToArray();
                // decimal.ToInt32 truncates toward zero. The three arrays keep the
                // TabelaRegistos.Activos index order, so each entry passed to Opcoes.Definir lines
                // up with the CSV table at the same index.
                int[] diasVermelhos = numerosVermelho.Select(n => decimal.ToInt32(n.Value)).ToArray();
                // Guardar todas as entradas no formulário para o ficheiro de configuração
                Opcoes.Definir(
                    checkIniciarComWindows.Checked,
                    checkIniciarMinimizado.Checked,
                    checkMinimizarParaBandeja.Checked,
                    checkFecharParaBandeja.Checked,
                    decimal.ToInt32(numeroHorasAlerta.Value),
                    checkIncluirPascoa.Checked,
                    checkIncluirCarnaval.Checked,
                    checkIncluirCorpoDeus.Checked,
                    checkIncluirSextaFeiraSanta.Checked,
                    calendarioFeriados.AnnuallyBoldedDates,
                    ficheiros, diasAmarelos, diasVermelhos);
            }
            catch (Exception)
            {
                // Any exception from building the arrays or from Opcoes.Definir is reported only
                // through this message box.
                MessageBox.Show("Erro ao gravar configurações", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The dialog closes on both paths.
            Close();
        }

        /// <summary>
        /// Carregar lista original de feriados
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BotaoReporFeriados_Click(object sender, EventArgs e)
        {
            // The calendar takes the list from Opcoes.Feriados.ObterListaOriginal only after a
            // Yes. The change reaches the settings only if the user then presses OK, since
            // BotaoOK_Click is the only caller of Opcoes.Definir here.
            if (MessageBox.Show("Tem a certeza que pretende repor a lista original de feriados?\n\nOs feriados municipais terão que voltar a ser inseridos.", "Repor feriados?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                calendarioFeriados.AnnuallyBoldedDates = Opcoes.Feriados.ObterListaOriginal();
        }

        /// <summary>
        /// Botão para cancelar transição
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BotaoCancelar_Click(object sender, EventArgs e)
        {
            // Nothing in this form writes settings on Cancel, so every edit made in the dialog is
            // dropped.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Botões de acesso a cada diálogo de escolha de ficheiro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BotaoEscolherFicheiro_Click(object sender, EventArgs e)
        {
            // Índice no array onde o botão guardou a ligação
            int indice = (int)((Button)sender).Tag;
            // Objecto do produto
            Produto p = TabelaRegistos.Activos[indice].Produto;
            // Caixa de diálogo para escolher o ficheiro
            dialogoFicheiro.FileName = string.IsNullOrEmpty(textosFicheiro[indice].Text) ? p.FicheiroCSVporDefeito : textosFicheiro[indice].Text;
            // One OpenFileDialog serves both rows. Its file name starts from the row's current
            // text, or from the product's default file when the box is empty, and its title comes
            // from the product, so both are reset on every click. The designer turns
            // CheckFileExists off, so a path that does not exist yet can be chosen.
            dialogoFicheiro.Title = p.TituloDialogoFicheiro;
            // Mostrar o diálogo para escolher novo ficheiro
            if (dialogoFicheiro.ShowDialog(this) == DialogResult.OK)
                // O carregamento do novo ficheiro é efectuado do lado do formulário inicial após o fecho do diálogo para poder fazer recarga em tempo real
                textosFicheiro[indice].Text = dialogoFicheiro.FileName;
        }

        /// <summary>
        /// Ao clicar no endereço do site marca como visitado e abre no browser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LegendaLigacaoSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marcar como visto
            legendaLigacaoSite.LinkVisited = true;
            // Abrir no browser
            System.Diagnostics.Process.Start("https://apps.example/");
        }

        /// <summary>
        /// Se mudar um contador amarelo então o contador vermelho há-de ter um novo máximo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumeroAlertaAmarelo_ValueChanged(object sender, EventArgs e)
        {
            // Both yellow counters share this handler, so the sender is matched by reference
            // against numerosAmarelo to find the row index.
            NumericUpDown amarelo = (NumericUpDown)sender;
            for (int i = 0; i < numerosAmarelo.Length; i++)
                if (numerosAmarelo[i] == amarelo)
                {
                    // Lowering the red ceiling pulls a higher red value down with it: yellow going
                    // from 10 to 5 with red at 8 leaves red at 5. Raising yellow only widens red's
                    // range.
                    numerosVermelho[i].Maximum = amarelo.Value;
                    // The loop stops at the first match. Entries that share controls also share
                    // the red counter, so the first match covers them.
                    break;
                }
        }

        /// <summary>
        /// Todas as datas de feriados no mesmo ano mas cada data tem um pedido individual
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalendarioFeriados_DateSelected(object sender, DateRangeEventArgs e)
        {
            // Um pedido de bold/underline de cada vez!
            if (calendarioFeriados.AnnuallyBoldedDates.Contains(e.Start))
                calendarioFeriados.RemoveAnnuallyBoldedDate(e.Start);
            else
                calendarioFeriados.AddAnnuallyBoldedDate(e.Start);
            // MonthCalendar repaints bolded dates only after UpdateBoldedDates, so without this
            // call the toggle would not show. MaxSelectionCount is 1, so e.Start is the single
            // clicked day, and clicking a bolded day unbolds it.
            calendarioFeriados.UpdateBoldedDates();
        }

        /// <summary>
        /// Carrega ícone do tamanho correcto
        /// </summary>
        private void CarregarIcone()
        {
            // Carregar o bitmap do ícone apenas uma única vez
            if (BitmapsIcone[(int)iconeAlertaActual] == null)
            {
                // Carregar a primeira imagem do ícone com o tamanho correcto
                Icon ico = Icones.Obter(iconeAlertaActual, TamanhoIcone, TamanhoIcone);
                // Icones.Obter supplies the icon at TamanhoIcone pixels square. That size is fixed
                // once per process by the first dialog: 64 when grupoSobre is under 100 pixels
                // tall, as its designer height of 82 is, otherwise 128. ToBitmap is tried first
                // and the catch holds a manual conversion.
                try
                {
                    // The result is cached per alert type in the static BitmapsIcone, so later
                    // dialogs reuse it without converting again.
                    BitmapsIcone[(int)iconeAlertaActual] = ico.ToBitmap();
                }
                catch (Exception)
                {
                    // Ícones com channel dobrado fazem .net ter um crash com um ArgumentOutOfRangeException em qualquer forma de conversão
                    // Ref: https://stackoverflow.com/questions/8040771/argumentexception-parameter-is-not-valid-in-image-frompath-on-icon-file
                    // Detectar se é um ficheiro ICO que a conversão nativa de ico para bitmap falha por ser double-width
                    // Primeiro passo é converter o icon para bitmap com a função nativa win32
                    WinApi.ICONINFO iconInfo;
                    // The caller owns both GDI bitmap handles that GetIconInfo returns, so they
                    // are deleted once the colour bitmap has been read into bmp.
                    WinApi.GetIconInfo(ico.Handle, out iconInfo);
                    var bmp = Image.FromHbitmap(iconInfo.hbmColor);
                    // According to MSDN, one must call DeleteObject function to release the resources.
                    // Ref: https://stackoverflow.com/questions/17765197/how-do-i-convert-an-icon-to-a-32-bits-bitmap-image-in-c-sharp
                    WinApi.DeleteObject(iconInfo.hbmColor);
                    WinApi.DeleteObject(iconInfo.hbmMask);
                    // O bitmap devolvido é de 24bpp sem generalized transparency, o que significa que temos de analisar se é um double-width ou só single-width sem máscara
                    if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
                    {
                        // Bitmap tem apenas 24bpp por isso temos de usar a conversão do formato HICON
                        // Esta conversão não suporta transparência no Linux mas também não expande os ícones para o dobro
                        BitmapsIcone[(int)iconeAlertaActual] = Bitmap.FromHicon(ico.Handle);
                    }
                    else
                    {
                        // Loop de cada pixel para detectar se a máscara alfa é toda opaca ou não definida
                        BitmapData bData;
                        // For 32-bit images the pixels are read directly; res records whether any
                        // pixel has partial transparency.
                        Rectangle bounds = new Rectangle(0, 0, bmp.Width, bmp.Height);
                        bData = bmp.LockBits(bounds, ImageLockMode.ReadOnly, bmp.PixelFormat);
                        System.Drawing.Bitmap dst = new System.Drawing.Bitmap(bData.Width, bData.Height, bData.Stride, PixelFormat.Format32bppArgb, bData.Scan0);
                        var res = false;
                        for (int y = 0; y <= bData.Height - 1; y++)
                        {
                            for (int x = 0; x <= bData.Width - 1; x++)
                            {
                                // At 32 bits per pixel each pixel is 4 bytes, so the byte offset
                                // is Stride×y+4×x. The Int32 read there is the ARGB value that
                                // FromArgb expects. For example, pixel (2,1) with a 64-byte stride
                                // sits at 64+8=72.
                                var clr = System.Drawing.Color.FromArgb(Marshal.ReadInt32(bData.Scan0, (bData.Stride * y) + (4 * x)));
                                // Only partial alpha counts: a channel holding only 0 and 255, or
                                // left at 0 everywhere, leaves res false. The non-short-circuit &
                                // evaluates both sides but gives the same result as &&.
                                if ((clr.A > 0) & (clr.A < 255))
                                {
                                    res = true;
                                    // The first partially transparent pixel settles the answer.
                                    // This break leaves the x loop, and the res check below leaves
                                    // the y loop.
                                    break;
                                }
                            }
                            if (res)
                                break;
                        }
                        // After the scan the next line picks the copy of dst when partial alpha
                        // was found, and otherwise builds the bitmap from the icon handle with
                        // Bitmap.FromHicon. dst wraps the locked pixels, so the lock is released
                        // only after the copy.
                        // Se ícone dobrado então Bitmap devolve como é, caso contrário expande horizontalmente a imagem na conversão.
                        BitmapsIcone[(int)iconeAlertaActual] = res ? new Bitmap(dst) : Bitmap.FromHicon(ico.Handle);
                        bmp.UnlockBits(bData);
                    }
                }
            }
            // Mostrar imagem do tamanho correcto
            imagemIcone.Image = BitmapsIcone[(int)iconeAlertaActual];
        }
    }
}
