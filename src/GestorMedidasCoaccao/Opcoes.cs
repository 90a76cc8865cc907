/*
 * Holds the program's settings as one static Valores instance that the public properties read and
 * write, setting Alterado on any real change. Inicializar first loads opcoes.json. If that file is
 * absent, it merges the two older per-register files. If neither works, it opens the options
 * dialog over fresh defaults, then syncs the Windows Run entry. Definir takes everything the
 * dialog edits and applies per-register values to the active tables by position. It recalculates
 * alerts when holiday or alert-day data changed and writes the file only when something changed.
 * The JSON holds the general keys plus one section per active Produto, keyed by its Chave and
 * paired with porProduto by index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

namespace GestorMedidasCoaccao
{
	/// <summary>
	/// Contém informações globais sobre as opções de configuração do programa.
	/// </summary>
	public class Opcoes
	{
		// As configurações válidas actualmente.
		private static Valores valores;

		// As alterações que também requerem actualizar todos os alertas.
		private static bool RecalcularAlertas;
		// Se existem algumas alterações por guardar.
		private static bool Alterado;

		/// <summary>
		/// Each setter below acts only when the value differs, so assigning the current value never
		/// marks the settings as changed.
		/// </summary>
		public static bool IniciarComWindows
		{
			get { return valores.iniciarComWindows; }
			set
			{
				if(valores.iniciarComWindows != value)
				{
					Alterado = true;
					// The Run entry is written before the field is stored, so an exception from
					// the registry leaves the stored value as it was.
					AlterarIniciarComWindows(value);
					valores.iniciarComWindows = value;
				}
			}
		}
		public static bool IniciarMinimizado
		{
			get { return valores.iniciarMinimizado; }
			set
			{
				if(value != valores.iniciarMinimizado)
				{
					Alterado = true;
					valores.iniciarMinimizado = value;
				}
			}
		}
		public static bool MinimizarParaBandeja
		{
			get { return valores.minimizarParaBandeja; }
			set
			{
				if(value != valores.minimizarParaBandeja)
				{
					Alterado = true;
					valores.minimizarParaBandeja = value;
				}
			}
		}
		public static bool FecharParaBandeja
		{
			get { return valores.fecharParaBandeja; }
			set
			{
				if(value != valores.fecharParaBandeja)
				{
					Alterado = true;
					valores.fecharParaBandeja = value;
				}
			}
		}
		public static int BandejaHorasAlerta
		{
			get { return valores.bandejaHorasAlerta; }
			set
			{
				if(value != valores.bandejaHorasAlerta)
				{
					Alterado = true;
					valores.bandejaHorasAlerta = value;
				}
			}
		}

		public static bool IncluirPascoa
		{
			get { return valores.feriados.incluirPascoa; }
			set
			{
				if(value != valores.feriados.incluirPascoa)
				{
					RecalcularAlertas = true;
					Alterado = true;
					valores.feriados.incluirPascoa = value;
				}
			}
		}
		public static bool IncluirCarnaval
		{
			get { return valores.feriados.incluirCarnaval; }
			set
			{
				if(value != valores.feriados.incluirCarnaval)
				{
					RecalcularAlertas = true;
					Alterado = true;
					valores.feriados.incluirCarnaval = value;
				}
			}
		}
		public static bool IncluirCorpoDeDeus
		{
			get { return valores.feriados.incluirCorpoDeDeus; }
			set
			{
				if(value != valores.feriados.incluirCorpoDeDeus)
				{
					RecalcularAlertas = true;
					Alterado = true;
					valores.feriados.incluirCorpoDeDeus = value;
				}
			}
		}
		public static bool IncluirSextaFeiraSanta
		{
			get { return valores.feriados.incluirSextaFeiraSanta; }
			set
			{
				if(value != valores.feriados.incluirSextaFeiraSanta)
				{
					RecalcularAlertas = true;
					Alterado = true;
					valores.feriados.incluirSextaFeiraSanta = value;
				}
			}
		}

		public static DateTime[] ListaFeriados
		{
			// Dates come back in year 2024 and in the set's enumeration order, not sorted.
			get { return Feriados.ListaParaDatas(valores.feriados.lista.ToArray()); }
			set {
				// Sorts the caller's array in place. The new set is then compared with the stored
				// one in enumeration order, so any difference in the month/day values or in their
				// order marks alerts for recalculation and the file as changed.
				Array.Sort(value);
				var lista = Feriados.ListaDeDatas(value);
				if(!lista.SequenceEqual(valores.feriados.lista))
				{
					RecalcularAlertas = true;
					Alterado = true;
					valores.feriados.lista = lista;
				}
			}
		}

		/// <summary>
		/// Carrega as opções do ficheiro ou pede ao utilizador que as defina.
		/// </summary>
		public static bool Inicializar()
		{
			// When nothing could be loaded or migrated, the dialog runs over defaults with
			// Alterado set; cancelling it makes Inicializar return false.
			if(!CarregarDeFicheiro())
			{
				MessageBox.Show("O " + NomeParaArtigo + " ainda não se encontra configurado.\n\nPor favor defina as configurações.", Programa.Titulo);
				valores = new Valores();
				Alterado = true;
				JanelaPrincipal.Iniciado = true;
				if(!MostrarJanela(null))
					return false;
			}
			// Applied on every start so the Run entry matches the stored choice and the current
			// executable path.
			AlterarIniciarComWindows(valores.iniciarComWindows);
			return true;
		}

		private static string NomeParaArtigo
		{
			// Lower-cased so it reads inside the sentence after the article.
			get { return Programa.Titulo.ToLowerInvariant(); }
		}

		public static bool MostrarJanela(Form proprietario = null)
		{
			using(JanelaOpcoes janela = new JanelaOpcoes())
			{
				janela.ShowDialog(proprietario);
				return janela.DialogResult == DialogResult.OK;
			}
		}

		/// <summary>
		/// Aplica as opções de cada produto nas tabelas activas.
		/// </summary>
		public static void AplicarNasTabelas()
		{
			// Tables whose Produto is not in Produto.Activos get no section from Para and are left
			// unchanged.
			for(int i = 0; i < TabelaRegistos.Activos.Count; i++)
			{
				TabelaRegistos tabela = TabelaRegistos.Activos[i];
				ValoresProduto secção = valores.Para(tabela.Produto);
				if(secção != null)
				{
					tabela.FicheiroCSV = secção.ficheiroCSV;
					tabela.DiasAlertaAmarelo = new Prazo(secção.diasAlertaAmarelo);
					tabela.DiasAlertaVermelho = new Prazo(secção.diasAlertaVermelho);
				}
			}
		}

		/// <summary>
		/// The arrays ficheirosCSV, diasAmarelos and diasVermelhos are indexed like
		/// TabelaRegistos.Activos; an index past an array's end leaves that table's value
		/// untouched.
		/// </summary>
		public static void Definir(bool iniciarComWindows, bool iniciarMinimizado, bool minimizarParaBandeja, bool fecharParaBandeja, int bandejaHorasAlerta,
			bool incluirPascoa, bool incluirCarnaval, bool incluirCorpoDeus, bool incluirSextaSanta, DateTime[] feriados,
			string[] ficheirosCSV, int[] diasAmarelos, int[] diasVermelhos)
		{
			IniciarComWindows = iniciarComWindows;
			IniciarMinimizado = iniciarMinimizado;
			MinimizarParaBandeja = minimizarParaBandeja;
			FecharParaBandeja = fecharParaBandeja;
			BandejaHorasAlerta = bandejaHorasAlerta;
			IncluirPascoa = incluirPascoa;
			IncluirCarnaval = incluirCarnaval;
			IncluirCorpoDeDeus = incluirCorpoDeus;
			IncluirSextaFeiraSanta = incluirSextaSanta;
			ListaFeriados = feriados;

			for(int i = 0; i < TabelaRegistos.Activos.Count; i++)
			{
				TabelaRegistos tabela = TabelaRegistos.Activos[i];
				ValoresProduto secção = valores.Para(tabela.Produto);
				if(secção == null)
					continue;

				// The table is saved to its current file before the path changes and is then
				// reloaded from the new path, so its rows are written to the old file before the
				// new one is read.
				if(i < ficheirosCSV.Length && ficheirosCSV[i] != tabela.FicheiroCSV)
				{
					Alterado = true;
					tabela.GuardarEmFicheiro();
					tabela.FicheiroCSV = ficheirosCSV[i];
					secção.ficheiroCSV = ficheirosCSV[i];
					tabela.Recarregar();
				}
				// Alert-day changes only update the section here; AplicarNasTabelas below turns
				// them into Prazo values on every table.
				if(i < diasAmarelos.Length && diasAmarelos[i] != secção.diasAlertaAmarelo)
				{
					Alterado = true;
					RecalcularAlertas = true;
					secção.diasAlertaAmarelo = diasAmarelos[i];
				}
				if(i < diasVermelhos.Length && diasVermelhos[i] != secção.diasAlertaVermelho)
				{
					Alterado = true;
					RecalcularAlertas = true;
					secção.diasAlertaVermelho = diasVermelhos[i];
				}
			}

			AplicarNasTabelas();

			// Recalculation runs only when tables exist, but the flag is cleared either way.
			if(RecalcularAlertas)
			{
				if(TabelaRegistos.Activos.Count > 0)
				{
					TabelaRegistos.RecalcularTodas();
					Bandeja.Actualizar();
				}
				RecalcularAlertas = false;
			}
			// Saving clears Alterado, so a later Definir with no changes writes nothing.
			if(Alterado)
			{
				GuardarEmFicheiro();
				Alterado = false;
			}
		}

		private static void AlterarIniciarComWindows(bool activar)
		{
			// The per-user Run key lists programs Windows starts at logon.
			RegistryKey chave = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

			// Remove os registos com nomes antigos que apontam para este programa.
			foreach(string nome in Programa.NomesRegistoAntigos)
			{
				// Entries under old names are removed only when they point at this same executable
				// path.
				if(chave.GetValue(nome) != null && chave.GetValue(nome).ToString() == Application.ExecutablePath)
					chave.DeleteValue(nome);
			}

			if(activar)
			{
				// The value is rewritten only when it is missing or holds a different path, for
				// example after the executable was moved.
				if(chave.GetValue(Programa.NomeRegisto) == null || chave.GetValue(Programa.NomeRegisto).ToString() != Application.ExecutablePath)
					chave.SetValue(Programa.NomeRegisto, Application.ExecutablePath);
			}
			else if(chave.GetValue(Programa.NomeRegisto) != null)
				chave.DeleteValue(Programa.NomeRegisto);
			chave.Close();
		}

		private static bool CarregarDeFicheiro()
		{
			// The file is looked up relative to the current directory. If it exists but cannot be
			// parsed, loading fails without trying the old files, and Inicializar then asks for
			// new settings.
			if(File.Exists(Programa.FicheiroOpcoes))
			{
				try
				{
					valores = DeJson(File.ReadAllText(Programa.FicheiroOpcoes));
					return true;
				}
				catch(Exception e)
				{
					Console.WriteLine("Falha a ler opcoes.json: " + e.Message);
					return false;
				}
			}

			try
			{
				// Either old file may be missing; MigrarDeAntigos returns null only when both are.
				string antigoMedidas = File.Exists("opcoes-medidas.json") ? File.ReadAllText("opcoes-medidas.json") : null;
				string antigoPresos = File.Exists("opcoes-presos.json") ? File.ReadAllText("opcoes-presos.json") : null;
				valores = MigrarDeAntigos(antigoMedidas, antigoPresos);
				if(valores != null)
				{
					// Marks the migrated values as unsaved so the next Definir writes opcoes.json.
					Alterado = true;
					return true;
				}
			}
			catch(Exception e)
			{
				Console.WriteLine("Falha a migrar as definições antigas: " + e.Message);
			}
			return false;
		}

		private static void GuardarEmFicheiro()
		{
			// Overwrites opcoes.json as UTF-8 without a byte-order mark.
			using(StreamWriter escritor = new StreamWriter(Programa.FicheiroOpcoes, false, new UTF8Encoding(false)))
			{
				escritor.Write(ParaJson(valores));
			}
		}

		public static string ParaJson(Valores valores)
		{
			List<KeyValuePair<string, object>> dados = new List<KeyValuePair<string, object>>()
			{
				new KeyValuePair<string, object>("IniciarComWindows", valores.iniciarComWindows),
				new KeyValuePair<string, object>("IniciarMinimizado", valores.iniciarMinimizado),
				new KeyValuePair<string, object>("MinimizarParaBandeja", valores.minimizarParaBandeja),
				new KeyValuePair<string, object>("FecharParaBandeja", valores.fecharParaBandeja),
				new KeyValuePair<string, object>("BandejaHorasAlerta", valores.bandejaHorasAlerta),
				new KeyValuePair<string, object>("IncluirPascoa", valores.feriados.incluirPascoa),
				new KeyValuePair<string, object>("IncluirCarnaval", valores.feriados.incluirCarnaval),
				new KeyValuePair<string, object>("IncluirCorpoDeDeus", valores.feriados.incluirCorpoDeDeus),
				new KeyValuePair<string, object>("IncluirSextaFeiraSanta", valores.feriados.incluirSextaFeiraSanta),
				new KeyValuePair<string, object>("Feriados", FeriadosParaJson(valores)),
			};
			// Sections pair Produto.Activos with porProduto by index, stop at the shorter list,
			// and are keyed by the product's Chave.
			for(int i = 0; i < Produto.Activos.Count && i < valores.porProduto.Count; i++)
				dados.Add(new KeyValuePair<string, object>(Produto.Activos[i].Chave, SeccaoParaJson(valores.porProduto[i])));
			return Json.Escrever(dados);
		}

		private static Dictionary<string, object> SeccaoParaJson(ValoresProduto secção)
		{
			// A null CSV path is written as an empty string, which Texto reads back as absent, so
			// that section then keeps its product's default path.
			return new Dictionary<string, object>()
			{
				{ "FicheiroCSV", secção.ficheiroCSV ?? "" },
				{ "DiasAlertaAmarelo", secção.diasAlertaAmarelo },
				{ "DiasAlertaVermelho", secção.diasAlertaVermelho },
			};
		}

		public static Valores DeJson(string texto)
		{
			Dictionary<string, object> dados = Json.Ler(texto);
			// Starts from defaults, so any key that is absent or of the wrong type keeps its
			// default value.
			Valores resultado = new Valores();
			LerGeral(dados, resultado);
			for(int i = 0; i < Produto.Activos.Count && i < resultado.porProduto.Count; i++)
			{
				// A section that is missing or not a JSON object leaves that product's defaults.
				Dictionary<string, object> secção = Obter(dados, Produto.Activos[i].Chave) as Dictionary<string, object>;
				if(secção != null)
					LerSeccao(secção, resultado.porProduto[i]);
			}
			return resultado;
		}

		private static void LerGeral(Dictionary<string, object> dados, Valores valores)
		{
			valores.iniciarComWindows = Booleano(dados, "IniciarComWindows", valores.iniciarComWindows);
			valores.iniciarMinimizado = Booleano(dados, "IniciarMinimizado", valores.iniciarMinimizado);
			valores.minimizarParaBandeja = Booleano(dados, "MinimizarParaBandeja", valores.minimizarParaBandeja);
			valores.fecharParaBandeja = Booleano(dados, "FecharParaBandeja", valores.fecharParaBandeja);
			valores.bandejaHorasAlerta = Inteiro(dados, "BandejaHorasAlerta", valores.bandejaHorasAlerta);
			valores.feriados.incluirPascoa = Booleano(dados, "IncluirPascoa", valores.feriados.incluirPascoa);
			valores.feriados.incluirCarnaval = Booleano(dados, "IncluirCarnaval", valores.feriados.incluirCarnaval);
			valores.feriados.incluirCorpoDeDeus = Booleano(dados, "IncluirCorpoDeDeus", valores.feriados.incluirCorpoDeDeus);
			valores.feriados.incluirSextaFeiraSanta = Booleano(dados, "IncluirSextaFeiraSanta", valores.feriados.incluirSextaFeiraSanta);
			// A missing or non-list Feriados value keeps the default national list.
			DateTime[] feriados = FeriadosDeJson(Obter(dados, "Feriados"));
			if(feriados != null)
				valores.feriados.lista = Feriados.ListaDeDatas(feriados);
		}

		private static void LerSeccao(Dictionary<string, object> dados, ValoresProduto seccao)
		{
			seccao.ficheiroCSV = Texto(dados, "FicheiroCSV", seccao.ficheiroCSV);
			seccao.diasAlertaAmarelo = Inteiro(dados, "DiasAlertaAmarelo", seccao.diasAlertaAmarelo);
			seccao.diasAlertaVermelho = Inteiro(dados, "DiasAlertaVermelho", seccao.diasAlertaVermelho);
		}

		/// <summary>
		/// Lê um ficheiro de opções no formato antigo, que só tinha uma secção de produto.
		/// </summary>
		public static Valores AntigoParaValores(string texto, out ValoresProduto seccao)
		{
			// Old files kept the section keys at the top level, so LerSeccao reads the same
			// dictionary as LerGeral.
			Dictionary<string, object> dados = Json.Ler(texto);
			Valores resultado = new Valores();
			LerGeral(dados, resultado);
			// Built without a product, so alert days stay 0 unless the old file holds them, and
			// the path stays null unless it holds a non-empty one.
			seccao = new ValoresProduto(null);
			seccao.ficheiroCSV = null;
			LerSeccao(dados, seccao);
			if(string.IsNullOrEmpty(seccao.ficheiroCSV))
				seccao.ficheiroCSV = null;
			return resultado;
		}

		/// <summary>
		/// Junta as opções dos ficheiros antigos numa só configuração.
		/// </summary>
		public static Valores MigrarDeAntigos(string antigoMedidas, string antigoPresos)
		{
			Valores resultado = null;
			ValoresProduto secçãoMedidas = null;
			ValoresProduto secçãoPresos = null;
			HashSet<Feriados.Feriado> feriados = new HashSet<Feriados.Feriado>();

			// General options come from the medidas file when present, otherwise from presos; the
			// holiday lists of both are merged, duplicates collapsing by day and month.
			if(antigoMedidas != null)
			{
				resultado = AntigoParaValores(antigoMedidas, out secçãoMedidas);
				feriados.UnionWith(resultado.feriados.lista);
			}
			if(antigoPresos != null)
			{
				Valores presos = AntigoParaValores(antigoPresos, out secçãoPresos);
				feriados.UnionWith(presos.feriados.lista);
				if(resultado == null)
					resultado = presos;
			}
			if(resultado == null)
				return null;

			resultado.feriados.lista = feriados;
			// Each active product takes the medidas section if its Chave is "medidas" and the
			// presos section otherwise; a null section keeps the defaults from new Valores.
			for(int i = 0; i < Produto.Activos.Count && i < resultado.porProduto.Count; i++)
			{
				ValoresProduto secção = Produto.Activos[i].Chave == "medidas" ? secçãoMedidas : secçãoPresos;
				if(secção != null)
					resultado.porProduto[i] = secção;
			}
			return resultado;
		}

		private static List<object> FeriadosParaJson(Valores valores)
		{
			List<DateTime> datas = new List<DateTime>();
			if(valores.feriados != null && valores.feriados.lista != null)
			{
				foreach(Feriados.Feriado feriado in valores.feriados.lista)
					datas.Add(feriado);
			}
			// Each Feriado converts implicitly to its 2024 date, so sorting orders by month then
			// day, e.g. {25/12, 01/05} is written as ["01/05", "25/12"].
			datas.Sort();

			List<object> resultado = new List<object>();
			foreach(DateTime data in datas)
				resultado.Add(data.ToString("dd/MM", CultureInfo.InvariantCulture));
			return resultado;
		}

		private static DateTime[] FeriadosDeJson(object lista)
		{
			// Returns null when the value is not a list; non-string elements are skipped, and
			// strings Feriado cannot parse become 01/01.
			List<object> elementos = lista as List<object>;
			if(elementos == null)
				return null;

			List<DateTime> datas = new List<DateTime>();
			foreach(object elemento in elementos)
			{
				if(elemento is string)
					datas.Add(new Feriados.Feriado((string)elemento));
			}
			return datas.ToArray();
		}

		private static object Obter(Dictionary<string, object> dados, string chave)
		{
			object valor;
			if(!dados.TryGetValue(chave, out valor))
				return null;
			return valor;
		}

		private static bool Booleano(Dictionary<string, object> dados, string chave, bool porOmissão)
		{
			object valor = Obter(dados, chave);
			// Only real booleans count; text such as "true" falls back to the default.
			if(!(valor is bool))
				return porOmissão;
			return (bool)valor;
		}

		private static int Inteiro(Dictionary<string, object> dados, string chave, int porOmissão)
		{
			object valor = Obter(dados, chave);
			// Numbers may arrive as long or double; a double is truncated toward zero, so 3.9
			// gives 3.
			if(valor is long)
				return (int)(long)valor;
			if(valor is double)
				return (int)(double)valor;
			return porOmissão;
		}

		private static string Texto(Dictionary<string, object> dados, string chave, string porOmissão)
		{
			string valor = Obter(dados, chave) as string;
			// An empty string counts as absent and yields the default.
			if(!string.IsNullOrEmpty(valor))
				return valor;
			return porOmissão;
		}

		/// <summary>
		/// Per-register settings: the CSV path and the day counts for the yellow and red alerts.
		/// </summary>
		public class ValoresProduto
		{
			public string ficheiroCSV;
			public int diasAlertaAmarelo;
			public int diasAlertaVermelho;

			public ValoresProduto(Produto produto)
			{
				// A null product leaves the fields at null and 0, as when reading old files.
				if(produto == null)
					return;
				ficheiroCSV = produto.FicheiroCSVporDefeito;
				diasAlertaAmarelo = produto.DiasAlertaAmarelo;
				diasAlertaVermelho = produto.DiasAlertaVermelho;
			}
		}

		/// <summary>
		/// Parte da informação de opções que tem de ser guardada em ficheiro.
		/// </summary>
		public class Valores
		{
			public bool iniciarComWindows;
			public bool iniciarMinimizado;
			public bool minimizarParaBandeja;
			public bool fecharParaBandeja;
			public int bandejaHorasAlerta;
			public Feriados feriados;
			public List<ValoresProduto> porProduto;
			/// <summary>
			/// Defaults: every flag true, 3 alert hours, the built-in holiday list, and one section
			/// per active product in Produto.Activos order, which is the order Para and the JSON
			/// code index by.
			/// </summary>
			public Valores()
			{
				iniciarComWindows = true;
				iniciarMinimizado = true;
				minimizarParaBandeja = true;
				fecharParaBandeja = true;
				bandejaHorasAlerta = Programa.BandejaHorasAlerta;
				feriados = new Feriados();
				porProduto = new List<ValoresProduto>();

				foreach(Produto produto in Produto.Activos)
					porProduto.Add(new ValoresProduto(produto));
			}
			public ValoresProduto Para(Produto produto)
			{
				// Returns null for a product not in Produto.Activos or beyond the stored sections.
				int pos = Produto.Activos.IndexOf(produto);
				if(pos < 0 || pos >= porProduto.Count)
					return null;
				return porProduto[pos];
			}
		}

		/// <summary>
		/// Guarda a lista de feriados nacionais e as opções que os incluem ou não.
		/// </summary>
		public class Feriados
		{
			// A lista de datas que contam como feriados nacionais.
			public HashSet<Feriado> lista;
			// As opções que incluem ou não alguns feriados.
			public bool incluirPascoa;
			public bool incluirCarnaval;
			public bool incluirCorpoDeDeus;
			public bool incluirSextaFeiraSanta;

			public static HashSet<Feriado> ListaDeDatas(DateTime[] feriados)
			{
				// The year is dropped, so dates with the same day and month collapse to one entry.
				return new HashSet<Feriado>(Array.ConvertAll<DateTime, Feriado>(feriados, x => new Feriado(x.Month, x.Day)));
			}
			public static DateTime[] ListaParaDatas(Feriado[] lista)
			{
				return Array.ConvertAll<Feriado, DateTime>(lista, x => x);
			}

			public static DateTime[] ObterListaOriginal()
			{
				return ListaParaDatas(listaOriginal);
			}

			/// <summary>
			/// Cria a lista de feriados e as opções de não incluir os móveis.
			/// </summary>
			public Feriados()
			{
				DefinirBools();
				lista = new HashSet<Feriado>(listaOriginal);
			}
			/// <summary>
			/// Cria a lista de feriados e as opções de não incluir os móveis.
			/// </summary>
			/// <param name="feriados"></param>
			public Feriados(DateTime[] feriados)
			{
				DefinirBools();
				lista = ListaDeDatas(feriados);
			}
			private void DefinirBools()
			{
				incluirPascoa = true;
				incluirCarnaval = true;
				incluirCorpoDeDeus = true;
				incluirSextaFeiraSanta = true;
			}
			/// <summary>
			/// Fixed national holidays used as the default list; the movable ones are derived from
			/// Easter in Data.
			/// </summary>
			private static readonly Feriado[] listaOriginal = new[] {
				new Feriado(1, 1),
				new Feriado(4, 25), // Dia da Liberdade
				new Feriado(5, 1), // Primeiro de Maio
				new Feriado(6, 10), // Dia de Camões
				new Feriado(8, 15), // Assunção de Nossa Senhora
				new Feriado(10, 5), // Implantação da República
				new Feriado(11, 1), // Todos os Santos
				new Feriado(12, 1), // Restauração da Independência
				new Feriado(12, 8), // Imaculada Conceição
				new Feriado(12, 25),
			};

			// Data do Feriado no ano de 2024 por ser bissexto.
			public class Feriado
			{
				/// <summary>
				/// A leap year, so that 29/02 can be stored.
				/// </summary>
				private static readonly int Ano = 2024;
				private static readonly string Formato = "dd/MM";

				private DateTime data;
				public string Data
				{
					get
					{
						return data.ToString(Formato, CultureInfo.InvariantCulture);
					}
					set
					{
						// Text is parsed as dd/MM in 2024; anything unparsable, e.g. "31/02",
						// becomes 01/01.
						if(!DateTime.TryParseExact(value + "/" + Ano.ToString("0000"), Formato + "/yyyy", CultureInfo.InvariantCulture,
							DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out data))
							// Caso contrário, devolve começo do Ano
							data = new DateTime(Ano, 1, 1);
					}
				}

				public Feriado() { data = new DateTime(Ano, 1, 1); }
				public Feriado(int mes, int dia) { data = new DateTime(Ano, mes, dia); }
				public Feriado(string texto) { this.Data = texto; }

				public static implicit operator DateTime(Feriado feriado) { return feriado.data; }
				/// <summary>
				/// Equality compares the hash codes, which differ for every day and month pair.
				/// </summary>
				public override bool Equals(object obj) { return obj is Feriado && obj.GetHashCode() == this.GetHashCode(); }
				/// <summary>
				/// A month needs at most 4 bits, so shifting the day by 4 keeps pairs distinct,
				/// e.g. 25/04 gives 25 &lt;&lt; 4 | 4 = 404.
				/// </summary>
				public override int GetHashCode() { return (data.Day << 4) | data.Month; }
			}
		}
	}
}
