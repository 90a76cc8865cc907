/*
 * Tests of how the detainee register reads and writes its CSV file through CSVParser: a save and
 * a load give back the same rows sorted by release date, files written by a spreadsheet map by
 * header name, an unreadable file is kept as .bak, and an export writes only the rows shown.
 * Also the two acts every register shares: removing rows and transiting measures to detainees.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace GestorMedidasCoaccao.Testes
{
    /// <summary>
    /// The registers are seeded through Ambiente.Preparar and checked both in memory and in the CSV
    /// text written to disk.
    /// </summary>
    public class TabelaPresosTests
    {
        static string[] Arguidos(TabelaRegistos registos)
        {
            // The DefaultView order is read, which reflects sorting and filtering, not the order
            // of Rows.
            return registos.Tabela.DefaultView.Cast<DataRowView>().Select(r => r["Arguido"].ToString()).ToArray();
        }

        [Fact]
        public void GuardarECarregarDevolveAsMesmasLinhasOrdenadasPelaLibertacao()
        {
            Ambiente.Preparar();
            TabelaPresos presos = Ambiente.Presos;
            DataRow eva = presos.Tabela.Rows[0];
            // The name holds quotes, a comma and a newline, so saving must quote it and loading
            // must restore it. The columns are name, process, court, release date and warrants.
            eva.ItemArray = new object[] { "Eva \"a Velha\",\nde Braga", "2/20", "J2", new Data("25/04/2027", Data.Formato.Longo), true };
            presos.Adicionar();
            presos.Tabela.Rows[1].ItemArray = new object[] { "Rui", "1/20", "J1", new Data("10/01/2027", Data.Formato.Longo), false };

            // True means the file was written.
            Assert.True(presos.GuardarEmFicheiro());
            string texto = File.ReadAllText("presos.csv");
            // The header comes first, then Rui, whose release is earlier: rows are saved in
            // release-date order, with CRLF line ends.
            Assert.StartsWith("Arguido,Processo,Juízo,Data Libertação,Mandados Emitidos\r\nRui,", texto);
            // The long date has a comma, so it is quoted, and true warrants are written as
            // "Visto".
            Assert.Contains(",\"Dom, 25/04/2027 (Feriado)\",Visto\r\n", texto);
            Assert.DoesNotContain("(ordem)", texto);

            presos.Recarregar();
            // The name with quotes, comma and newline comes back intact.
            Assert.Equal(new[] { "Rui", "Eva \"a Velha\",\nde Braga" }, Arguidos(presos));
            // "Visto" is read back as true.
            Assert.Equal(new object[] { "2/20", "J2", "Dom, 25/04/2027 (Feriado)", true },
                presos.Tabela.Rows[1].ItemArray.Skip(1).Take(4).Select(c => c is Data ? c.ToString() : c));
        }

        [Fact]
        public void UmFicheiroDeFolhaDeCalculoCarregaPelosNomesDasColunas()
        {
            // This file uses ';', a different column order, an Extinção column, an unknown column,
            // a blank line and a short row.
            Ambiente.Preparar(presos: "Processo;Extinção;Arguido;Outra\r\n5/21;01/02/2027;Rui;x\r\n\r\n6/21;;Eva\r\n");
            TabelaPresos presos = Ambiente.Presos;
            // The blank line makes no row.
            Assert.Equal(2, presos.Tabela.Rows.Count);
            // Extinção fills the release date, shown in long form. The missing court is empty and
            // the warrants default to false.
            Assert.Equal(new object[] { "Rui", "5/21", "", "Seg, 01/02/2027", false }, presos.Tabela.Rows[0].ItemArray.Take(5).Select(c => c is Data ? c.ToString() : c));
            // The short row's missing date is null.
            Assert.True(((Data)presos.Tabela.Rows[1]["Data Libertação"]).Nulo);
        }

        [Fact]
        public void UmFicheiroIlegivelFicaEmBakEORegistoComUmaLinhaEmBranco()
        {
            // The file has no header the register knows.
            Ambiente.Preparar(presos: "Nome;Quando\nRui;01/02/2027\n");
            TabelaPresos presos = Ambiente.Presos;
            // FicheiroProtegido names the .bak copy.
            Assert.Equal(Path.GetFullPath("presos.csv.bak"), Path.GetFullPath(presos.FicheiroProtegido));
            // The copy keeps the file's text unchanged.
            Assert.Equal("Nome;Quando\nRui;01/02/2027\n", File.ReadAllText("presos.csv.bak"));
            // The register is left with a single blank row.
            Assert.Equal(new[] { "" }, Arguidos(presos));
        }

        [Fact]
        public void ExportarAVistaFiltradaEscreveSoAsLinhasMostradas()
        {
            Ambiente.Preparar(presos: "Arguido,Processo,Data Libertação\nEva,2/20,01/02/2027\nRui,1/20,10/01/2027\nAna,3/20,05/05/2027\n");
            TabelaPresos presos = Ambiente.Presos;
            // Ana's removal is pending, not yet saved.
            presos.Remover(new[] { presos.Tabela.Rows[2] });
            presos.Tabela.DefaultView.RowFilter = "Arguido LIKE '%Eva%'";

            // Only the filtered view is exported, as its own table.
            Assert.True(presos.GuardarTabela(presos.Tabela.DefaultView.ToTable(), "exportado.csv"));
            // Empty court and false warrants are written as empty fields, and the file is read
            // back as UTF-8.
            Assert.Equal("Arguido,Processo,Juízo,Data Libertação,Mandados Emitidos\r\nEva,2/20,,\"Seg, 01/02/2027\",\r\n",
                File.ReadAllText("exportado.csv", Encoding.UTF8));
            // a linha removida continua por guardar no ficheiro do registo
            Assert.True(presos.GuardarEmFicheiro());
            // Ana's removal reaches the register's own file as well.
            Assert.DoesNotContain("Ana", File.ReadAllText("presos.csv"));
        }

        [Fact]
        public void RemoverTodasAsLinhasDeixaUmaLinhaEmBrancoSemAlertas()
        {
            Ambiente.Preparar(presos: "Arguido,Processo,Data Libertação\nEva,2/20," + Ambiente.Dia(-3) + "\n");
            TabelaPresos presos = Ambiente.Presos;
            // Eva starts in alert.
            Assert.Equal(1, presos.Alertas.Contagem());
            presos.Remover(presos.Tabela.Select());
            Assert.Equal(new[] { "" }, Arguidos(presos));
            // The blank row left behind raises no alert.
            Assert.Equal(0, presos.Alertas.Contagem());
            Assert.True(presos.GuardarEmFicheiro());
            Assert.DoesNotContain("Eva", File.ReadAllText("presos.csv"));
        }

        [Fact]
        public void TransitarCopiaAsMedidasParaOsPresosPeloNomeDaColuna()
        {
            Ambiente.Preparar(medidas: "Arguido,Processo,Juízo,Fase,Data Aplicação\nAna,1/26,J1,Inquérito,01/02/2026\nRui,2/26,J2,Recurso,01/03/2026\n");
            TabelaMedidas medidas = Ambiente.Medidas;
            // The return value is the number of rows moved.
            Assert.Equal(1, medidas.TransitarPara(Ambiente.Presos, new[] { medidas.Tabela.Rows[0] }));
            // GuardarTodas writes both files, so both can be checked.
            TabelaRegistos.GuardarTodas();

            Assert.Equal(new[] { "Rui" }, Arguidos(medidas));
            DataRow preso = Ambiente.Presos.Tabela.Rows.Cast<DataRow>().Last();
            // Arguido, process and court are copied by column name, and the warrants start false.
            Assert.Equal(new object[] { "Ana", "1/26", "J1", false }, new[] { preso[0], preso[1], preso[2], preso[4] });
            Data libertacao = (Data)preso["Data Libertação"];
            Assert.Equal(DateTime.Today, libertacao.Dia);
            // The release date is today's date, in long form.
            Assert.Equal(Data.Formato.Longo, libertacao.formato);
            // The long date is quoted in the saved file.
            Assert.Contains("Ana,1/26,J1,\"" + libertacao + "\"", File.ReadAllText("presos.csv"));
            Assert.DoesNotContain("Ana", File.ReadAllText("medidas.csv"));
        }
    }
}
