/*
 * Wraps a DateTime that may be null, parses text holding a dd/MM/yyyy date and formats it in short
 * or long form. The long form adds a Portuguese weekday abbreviation and a holiday mark. Holidays
 * come from the fixed list and flags in Opcoes, plus movable dates offset from the Easter date
 * computed here.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GestorMedidasCoaccao
{
	/// <summary>
	/// Aceita e representa uma data.
	/// </summary>
	internal class Data : IComparable
	{
		/// <summary>
		/// Starts as today; setting Dia is the only way to clear nulo.
		/// </summary>
		private DateTime data = DateTime.Today;
		public DateTime Dia
		{
			get { return this.data; }
			set
			{
				this.data = value;
				this.nulo = false;
			}
		}

		public Formato formato;
		private bool nulo;
		public bool Nulo { get { return this.nulo; } }

		public enum Formato { Curto, Longo };

		#region Constructores

		/// <summary>
		/// Inicializa uma data para um data nula.
		/// </summary>
		public Data(Formato f = Formato.Curto)
		{
			this.formato = f;
			this.nulo = true;
		}
		/// <summary>
		/// Inicializa uma instância do <see cref="Data"/> class.
		/// </summary>
		public Data(string s, Formato f = Formato.Curto)
		{
			// Any parse failure, including an exception from DateTime.Parse, leaves the instance
			// null.
			try
			{
				this.Dia = FromString(s, f);
			}
			catch(Exception)
			{
				this.nulo = true;
			}

			this.formato = f;
		}
		/// <summary>
		/// Inicializa uma instância do <see cref="Data"/> class.
		/// </summary>
		/// <param name="d">A DateTime.</param>
		public Data(DateTime d, Formato f = Formato.Curto)
		{
			this.Dia = d;
			this.formato = f;
		}
		#endregion

		public static string FormatoTexto = "dd/MM/yyyy";

		// As datas em texto contêm uma parte no formato dd/MM/yyyy.
		private static readonly Regex DataRegex = new Regex(@"\d{2}/\d{2}/\d{4}");
		/// <summary>
		/// Converte uma String em DateTime.
		/// </summary>
		/// <param name="s">String.</param>
		public static DateTime FromString(string s, Formato f = Formato.Curto)
		{
			// The first dd/dd/dddd run in the text is used. Otherwise long text is cut after the
			// 5-character weekday prefix that ToString(Longo) writes, e.g. "Qui, 25/04/2024" gives
			// "25/04/2024".
			Match dados = DataRegex.Match(s ?? "");
			if(dados.Success)
			{
				// Se é uma data de um DateTime (tem 10 carateis)
				s = dados.Value;
			}
			else if(f == Formato.Longo)
				s = s.Substring(5, 10);

			DateTime novoDia;
			// Exact dd/MM/yyyy is tried first; the current-culture fallback throws when it also
			// fails.
			if(DateTime.TryParseExact(s, FormatoTexto, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out novoDia))
				return novoDia;
			else
				return DateTime.Parse(s, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}

		private static readonly string[] DiasSemana = { "Dom", "Seg", "Ter", "Qua", "Qui", "Sex", "Sáb", };
		private static bool Feriado( DateTime data )
		{
			// Um feriado fixo
			foreach( DateTime feriado in Opcoes.ListaFeriados )
				if( data.Month == feriado.Month && data.Day == feriado.Day )
					return true;

			// Um feriado móvel
			DateTime páscoa = Pascoa( data.Year ),
				carnaval = páscoa.AddDays( -47 ),
				sextaFeira	= páscoa.AddDays( -2 ),
				corpoDeus = páscoa.AddDays( 60 );

			// Offsets from Easter: Carnival 47 days before, Good Friday 2 before, Corpus Christi
			// 60 after, each counting only when its option is on; for 2024 Easter is 31/03, so
			// Carnival falls on 13/02.
			if( (Opcoes.IncluirPascoa && data == páscoa) ||
				(Opcoes.IncluirCarnaval && data == carnaval) ||
				(Opcoes.IncluirCorpoDeDeus && data == corpoDeus) ||
				(Opcoes.IncluirSextaFeiraSanta && data == sextaFeira) ) return true;

			return false;
		}
		private static DateTime Pascoa( int ano )
		{
			// Gregorian Easter in integer arithmetic; for 2024: a=10, b=20, c=4, d=4, e=3, f=3,
			// g=31, giving 31 March.
			int a = ano % 19,
					b = ano / 100,
					c = (b - b / 4 - (8 * b + 13) / 25 + 19 * a + 15) % 30,
					d = c - c / 28 * (1 - c / 28 * (29 / (c + 1)) * ((21 - a)           / 11)),
					e = d - (ano + ano / 4 + d + 2 - b + b / 4) % 7,
					f = 3 + (e + 40) / 44,
					g = e + 28 - 31 * (f / 4);
			return new DateTime( ano, f, g );
		}

		/// <summary>
		/// Comvenrte o valor atual do DateTime para uma representação String.
		/// </summary>
		public override string ToString()
		{
			return ToString(this.formato);
		}
		/// <summary>
		/// Comvenrte o valor atual do DateTime para uma representação String.
		/// </summary>
		public string ToString(Formato formato)
		{
			if(nulo)
				return "";

			string dia = data.ToString(FormatoTexto, CultureInfo.InvariantCulture);
			if(formato == Formato.Curto)
				return dia;

			// DayOfWeek is 0 for Sunday, matching DiasSemana; e.g. 25/04/2024 gives "Qui,
			// 25/04/2024 (Feriado)".
			return DiasSemana[(int)data.DayOfWeek] + ", " +
				dia +
				(Feriado(data) ? " (Feriado)" : "");
		}
		int IComparable.CompareTo(object obj)
		{
			// obj must be a Data; ordering uses Dia ticks, also for null instances.
			Data b = (Data)obj;
			return Dia.Ticks.CompareTo(b.Dia.Ticks);
		}
	}
}
