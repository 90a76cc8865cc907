/*
 * Tests of the coercive-measure register as the program joins it: the computed review and end
 * dates, the balloon sentences their alerts give, a change of phase moving the end and its alert,
 * and a save and load keeping the rows.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace GestorMedidasCoaccao.Testes
{
    /// <summary>
    /// Rows are built the way the grid builds them, through Adicionar and RecalcularLinha on the
    /// shared Ambiente.Medidas. The computed review and end columns are then read as text.
    /// </summary>
    public class TabelaMedidasTests
    {
        // acrescenta uma medida e recalcula-a, como a grelha faz depois de cada alteração
        static DataRow Medida(string arguido, string processo, string fase, string aplicacao, string ultimaRevisao = "")
        {
            TabelaMedidas medidas = Ambiente.Medidas;
            medidas.Adicionar();
            // Adicionar appends, so the new row is the last one.
            DataRow linha = medidas.Tabela.Rows[medidas.Tabela.Rows.Count - 1];
            linha["Arguido"] = arguido;
            linha["Processo"] = processo;
            linha["Fase"] = fase;
            linha["Data Aplicação"] = new Data(aplicacao);
            // An empty string gives a null date, so a blank last review counts as absent.
            linha["Última Revisão"] = new Data(ultimaRevisao);
            medidas.RecalcularLinha(linha);
            return linha;
        }

        static string Texto(DataRow linha, TabelaMedidas.Indices coluna) { return linha[(int)coluna].ToString(); }

        [Fact]
        public void AExtincaoSegueAFaseEARevisaoSegueAUltimaRevisaoOuAAplicacao()
        {
            Ambiente.Preparar();
            DataRow linha = Medida("Ana", "1/26", "Instrução", "10/01/2026");
            // In Instrução, applied on 10/01/2026 with no review, the next review is three months
            // on, 10/04/2026, and the end is eight months on, 10/09/2026.
            Assert.Equal("Sex, 10/04/2026", Texto(linha, TabelaMedidas.Indices.ProximaRevisao));
            Assert.Equal("Qui, 10/09/2026", Texto(linha, TabelaMedidas.Indices.Extincao));

            linha["Última Revisão"] = new Data("20/03/2026");
            linha["Fase"] = "Recurso";
            Ambiente.Medidas.RecalcularLinha(linha);
            // With a last review on 20/03/2026, the next review counts from it: three months gives
            // 20/06/2026.
            Assert.Equal("Sáb, 20/06/2026", Texto(linha, TabelaMedidas.Indices.ProximaRevisao));
            // Recurso moves the end to 18 months after application: 10/07/2027.
            Assert.Equal("Sáb, 10/07/2027", Texto(linha, TabelaMedidas.Indices.Extincao));

            DataRow semDatas = Medida("Rui", "2/26", "", "");
            // Without a phase or dates, both computed columns stay empty and the row raises no
            // alert.
            Assert.Equal("", Texto(semDatas, TabelaMedidas.Indices.ProximaRevisao) + Texto(semDatas, TabelaMedidas.Indices.Extincao));
            Assert.Equal(Alertas.Tipo.Nenhum, Ambiente.Medidas.Alertas.ObterTipo(semDatas));
        }

        [Fact]
        public void OBalaoNomeiaAMedidaAExpirarAExpiradaEARevisaoPorFazer()
        {
            Ambiente.Preparar();
            TabelaMedidas medidas = Ambiente.Medidas;
            // com folga para os meses de tamanhos diferentes
            medidas.DiasAlertaVermelho = new Prazo(10);
            medidas.DiasAlertaAmarelo = new Prazo(20);
            DataRow vermelha = Medida("Ana", "1/26", "Inquérito", Ambiente.Dia(4, -4), Ambiente.Dia(0));
            DataRow expirada = Medida("Carla", "3/26", "Inquérito", Ambiente.Dia(0, -5), Ambiente.Dia(0));
            Medida("Rui", "2/26", "Recurso", Ambiente.Dia(0, -1), Ambiente.Dia(15, -3));

            bool haVermelho;
            // The out flag reports whether any row is red.
            string aviso = Ambiente.Medidas.Produto.AvisoBalao(medidas, out haVermelho);
            Assert.True(haVermelho);
            // Expired measures come first and end with "!", then each red one, named. Rows in the
            // yellow window are only counted, here by the review that is due.
            Assert.Equal(new[] {
                "A medida coactiva do processo 3/26, relativa ao arguido Carla, expirou em " + Texto(expirada, TabelaMedidas.Indices.Extincao) + "!",
                "A medida coactiva do processo 1/26, relativa ao arguido Ana, termina em " + Texto(vermelha, TabelaMedidas.Indices.Extincao) + ".",
                "A medida coactiva de 1 processo tem que ser revista em menos de 20 dias." }, aviso.Split('\n'));
        }

        [Fact]
        public void MudarAFaseMudaAExtincaoEOAlerta()
        {
            Ambiente.Preparar();
            DataRow linha = Medida("Ana", "1/26", "Inquérito", Ambiente.Dia(0, -5), Ambiente.Dia(0));
            // The Inquérito phase, applied that far back, has already ended.
            Assert.Equal(Alertas.Tipo.Expirado, Ambiente.Medidas.Alertas.ObterTipo(linha));
            // Julgamento has a longer end, pushing it more than eight months ahead.
            linha["Fase"] = "Julgamento";
            Ambiente.Medidas.RecalcularLinha(linha);
            Assert.True(((Data)linha["Extinção"]).Dia > DateTime.Today.AddMonths(8));
            Assert.Equal(Alertas.Tipo.Nenhum, Ambiente.Medidas.Alertas.ObterTipo(linha));
            // No alert is left in any register: the seeded detainees add none.
            Assert.Equal(Alertas.Tipo.Nenhum, TabelaRegistos.PiorAlerta());
        }

        [Fact]
        public void GuardarECarregarMantemAsMedidas()
        {
            Ambiente.Preparar();
            TabelaMedidas medidas = Ambiente.Medidas;
            // Removing every row leaves a single blank row, which is then filled.
            medidas.Remover(medidas.Tabela.Select());
            DataRow linha = medidas.Tabela.Rows[0];
            linha["Arguido"] = "Ana";
            linha["Medida"] = "Obrigação de Permanência na Habitação";
            linha["Fase"] = "Instrução";
            linha["Data Aplicação"] = new Data("10/01/2026");
            linha["Última Revisão"] = new Data("20/03/2026");
            medidas.RecalcularLinha(linha);
            // Only the first Quantidade columns are compared, as text.
            object[] antes = linha.ItemArray.Take(medidas.Quantidade).Select(c => c.ToString()).ToArray();
            // A blank row is added after, so it is saved as well.
            medidas.Adicionar();

            // True means something was written.
            Assert.True(medidas.GuardarEmFicheiro());
            medidas.Recarregar();
            // a linha sem extinção vem primeiro, com as escolhas sem valor como numa linha nova
            DataRow[] linhas = medidas.Tabela.Select();
            Assert.True(linhas[0].IsNull("Medida") && linhas[0].IsNull("Fase"));
            Assert.Equal(antes, linhas[1].ItemArray.Take(medidas.Quantidade).Select(c => c.ToString()));
            // carregada tal como foi guardada, não tem nada por guardar
            Assert.False(medidas.GuardarEmFicheiro());
        }
    }
}
