/*
 * Tests of the parts other code calls as their comments describe: Data's short and long forms
 * with the holidays, Prazo's periods, CSVParser's Reader and Writer with a given Config, and
 * BotaoMenu's menu strip.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CSVParser;
using Xunit;

namespace GestorMedidasCoaccao.Testes
{
    public class PartesTests
    {
        [Fact]
        public void AsDatasLongasMostramODiaDaSemanaEOsFeriadosFixosEMoveis()
        {
            Ambiente.Preparar();
            // A date given in long format without weekday text still parses. 25 April is a fixed
            // holiday.
            Assert.Equal("Qui, 25/04/2024 (Feriado)", new Data("25/04/2024", Data.Formato.Longo).ToString());
            // 29/03/2024 is Good Friday, moved with Easter (31 March 2024).
            Assert.Equal("Sex, 29/03/2024 (Feriado)", new Data(new DateTime(2024, 3, 29), Data.Formato.Longo).ToString());
            // 17/02/2026 is Carnival Tuesday, 47 days before Easter on 5 April 2026.
            Assert.Equal("Ter, 17/02/2026 (Feriado)", new Data(new DateTime(2026, 2, 17), Data.Formato.Longo).ToString());
            Assert.Equal("Sáb, 16/03/2024", new Data("16/03/2024", Data.Formato.Longo).ToString());
            // Parsing the long form and printing the short form drops the weekday and the holiday
            // mark.
            Assert.Equal("25/04/2024", new Data("Qui, 25/04/2024 (Feriado)", Data.Formato.Longo).ToString(Data.Formato.Curto));
            Assert.True(new Data("", Data.Formato.Longo).Nulo);
            // The later date comes first. From 10/01/2024 that is one year to 10/01/2025, two
            // months to 10/03/2025 and three days to 13/03/2025.
            Assert.Equal("1 ano, 2 meses e 3 dias", new Prazo(new DateTime(2025, 3, 13), new DateTime(2024, 1, 10)).ToString());
            // A month after 31 January 2024 is cut to 29 February, since 2024 is a leap year.
            Assert.Equal(new DateTime(2024, 2, 29), Prazo.AdicionarAData(new DateTime(2024, 1, 31), new Prazo(0, 1, 0)));
            // Comparison looks at the whole length, so 400 days equals 1 year, 1 month and 10
            // days.
            Assert.True(new Prazo(3) < new Prazo(0, 0, 10) && new Prazo(400) == new Prazo(1, 1, 10));
        }

        [Fact]
        public void OLeitorDescobreOSeparadorEOEscritorPoeAspasSoQuandoPreciso()
        {
            // sem separador indicado, vale o primeiro do primeiro registo fora de aspas
            Assert.Equal(new[] { new[] { "a,b", "c" }, new string[0], new[] { "d\r\n\"e\"", "" }, new[] { "f" } },
                new Reader().Read("\"a,b\"\tc\r\n\r\"d\r\n\"\"e\"\"\"\t\nf"));
            // The arguments are ';' as separator, "\n" as line end and a single quote as the quote
            // character.
            Config pontoEVirgula = new Config(';', "\n", '\'');
            // The comma is plain text here, and the quoted field keeps its ';'.
            Assert.Equal(new[] { "a,b", "c;d" }, new Reader(pontoEVirgula).Read("a,b;'c;d'").Single());
            Writer escritor = new Writer(pontoEVirgula);
            // null is written as an empty field, and the quote inside "c'd" is doubled. "e,f" is
            // not quoted because a comma is not this separator.
            escritor.AddRow(new[] { "a;b", null, "c'd", "e,f" });
            Assert.Equal("'a;b';;'c''d';e,f\n", escritor.Write());
        }

        [Fact]
        public void OBotaoMenuAbreOMenuPorBaixoSoComAFaixaDaDireita()
        {
            using (Form janela = new Form())
            using (ContextMenuStrip menu = new ContextMenuStrip())
            {
                menu.Items.Add("Exportar");
                // The button is 100×30, so the click positions below are relative to that width.
                BotaoMenu botao = new BotaoMenu { Menu = menu, Size = new Size(100, 30) };
                janela.Controls.Add(botao);
                Ambiente.Mostrar(janela);
                // OnMouseDown is protected, so presses are raised through reflection.
                MethodInfo premir = typeof(BotaoMenu).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);

                // A press at x = 70 falls outside the right-hand strip, and the menu stays shut.
                premir.Invoke(botao, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 70, 15, 0) });
                Ambiente.Esperar();
                Assert.False(menu.Visible);
                // A press at x = 85 falls in the strip and opens the menu.
                premir.Invoke(botao, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 85, 15, 0) });
                Ambiente.Esperar();
                Assert.True(menu.Visible);
                // The menu opens at the button's bottom-left corner in screen coordinates: (0, 30)
                // is just below the 30-pixel-high button.
                Assert.Equal(botao.PointToScreen(new Point(0, 30)), menu.Location);
            }
        }
    }
}
