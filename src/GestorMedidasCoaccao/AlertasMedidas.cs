/*
 * Translates a named act into the numeric position the base alert class uses, so callers can ask
 * about reviews or imprisonments by name. Each public method only converts the act and hands the
 * call to the matching base method.
 */
using System.Data;
using System.Windows.Forms;

namespace GestorMedidasCoaccao
{
  public class AlertasMedidas : Alertas
  {
    public enum Acto { Revisao = 0, Prisao = 1, Nenhum = 2 }
    public AlertasMedidas(TabelaRegistos registos) : base(registos) { }
    /// <summary>
    /// Revisao becomes 0 and Prisao becomes 1 through their enum values. Nenhum is passed to the
    /// base as -1.
    /// </summary>
    static int Indice(Acto acto)
    {
      return (acto == Acto.Nenhum) ? -1 : (int)acto;
    }
    public int Contagem(Acto acto, Tipo alerta) { return base.Contagem(Indice(acto), alerta); }
    public int Contagem(Acto acto) { return base.Contagem(Indice(acto)); }
    public DataRow PrimeiraLinha(Acto acto, Tipo alerta) { return base.PrimeiraLinha(Indice(acto), alerta); }
    public Tipo ObterTipo(DataRow linha, Acto acto) { return base.ObterTipo(linha, Indice(acto)); }
  }
}
