/*
 * Holds a period as years, months and days and does arithmetic on it with 30-day months and
 * 12-month years. Every constructor and operator ends in normalizar, which carries surplus days
 * into months and months into years. Two dates can be turned into a period, periods are added,
 * subtracted and compared field by field, and AdicionarAData applies a period to a date.
 */
using System;

namespace GestorMedidasCoaccao
{
    // Estrutura que guarda um prazo em ano/mês/dia (útil para medidas de coacção).
    public class Prazo
    {
        private int ano, mes, dia;

        public int Anos { get { return ano; } }
        public int Meses { get { return mes; } }
        public int Dias { get { return dia; } }

        public Prazo()
        {
            ano = mes = dia = 0;
        }

        public Prazo(int ano, int mes, int dia)
        {
            this.ano = ano;
            this.mes = mes;
            this.dia = dia;
            normalizar();
        }

        /// <summary>
        /// Counts whole calendar months first, then days. From the 15th of March to the 10th of the
        /// next January: January comes before March, so ano is 0 and mes is 10. Day 10 comes before
        /// 15, so mes becomes 9 and the days run from the 15th through December's 31 days, giving
        /// 10 + 31 - 15 = 26.
        /// </summary>
        public Prazo(DateTime date1, DateTime date2)
        {
            if (date1 > date2)
            {
                DateTime tmp = date2;
                date2 = date1;
                date1 = tmp;
            }
            ano = date2.Year - date1.Year;
            if (date2.Month < date1.Month)
            {
                ano--;
                mes = date2.Month + 12 - date1.Month;
            }
            else
            {
                mes = date2.Month - date1.Month;
            }
            if (date2.Day < date1.Day)
            {
                if (mes == 0)
                {
                    ano--;
                    mes = 11;
                }
                else
                {
                    mes--;
                }
                int mesAnterior = date2.Month - 1;
                int anoMesAnterior = date2.Year;
                if (mesAnterior == 0)
                {
                    anoMesAnterior--;
                    mesAnterior = 12;
                }
                int diasMesAnterior = DateTime.DaysInMonth(anoMesAnterior, mesAnterior);
                // A start day missing from the month before date2 is clamped. From 31 January to 1
                // March in a leap year, February has 29 days, so dia = 1 + 29 - 29 = 1, giving 1
                // mês e 1 dia.
                int diaMesCorrespondente = (date1.Day > diasMesAnterior) ? diasMesAnterior : date1.Day;
                dia = date2.Day + diasMesAnterior - diaMesCorrespondente;
            }
            else
            {
                dia = date2.Day - date1.Day;
            }
            normalizar();
        }

        /// <summary>
        /// 400 days becomes 13 months and 10 days, then 1 ano, 1 mês e 10 dias.
        /// </summary>
        public Prazo(int dias)
        {
            dia = dias;
            normalizar();
        }

        public static Prazo operator +(Prazo a, Prazo b)
        {
            // (0,11,20) plus (0,2,15) gives 13 months and 35 days, which normalises to 1 ano, 2
            // meses e 5 dias.
            Prazo result = new Prazo { ano = a.ano + b.ano };
            result.mes += (a.mes + b.mes);
            result.dia += (a.dia + b.dia);
            result.normalizar();
            return result;
        }

        public static Prazo operator -(Prazo a, Prazo b)
        {
            Prazo result = new Prazo();
            if (a == b)
                return result;
            // The smaller operand is always subtracted from the larger, so operand order does not
            // matter.
            if (a < b)
            {
                Prazo tmp = a;
                a = b;
                b = tmp;
            }
            result.ano = a.ano - b.ano;
            result.mes = a.mes - b.mes;
            result.dia = a.dia - b.dia;
            result.normalizar();
            return result;
        }

        public static bool operator ==(Prazo a, Prazo b)
        {
            return a.ano == b.ano && a.mes == b.mes && a.dia == b.dia;
        }

        public static bool operator !=(Prazo a, Prazo b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Prazo && (Prazo)obj == this;
        }

        public override int GetHashCode()
        {
            // Consistent with ==, since equal fields give equal totals.
            return DiasTotais();
        }

        /// <summary>
        /// Approximate days using 30-day months and 360-day years; 1 ano e 2 meses gives 420.
        /// </summary>
        public int DiasTotais()
        {
            return (ano * 360) + (mes * 30) + dia;
        }

        /// <summary>
        /// flags marks the non-zero parts and picks the joiners: (1,2,3) gives "1 ano, 2 meses e 3
        /// dias", (1,0,3) gives "1 ano e 3 dias", and a zero period gives "0 dias".
        /// </summary>
        public override string ToString()
        {
            string s = "";
            int flags = 0;
            if (ano != 0) flags |= 8;
            if (mes != 0) flags |= 4;
            if (dia != 0) flags |= 2;

            if ((flags & 8) != 0)
            {
                s += ano.ToString();
                s += (ano > 1) ? " anos" : " ano";
                if ((flags & 6) != 0)
                {
                    s += ((flags & 6) == 6) ? ", " : " e ";
                }
            }
            if ((flags & 4) != 0)
            {
                s += mes.ToString();
                s += (mes > 1) ? " meses" : " mês";
                s += ((flags & 2) != 0) ? " e " : "";
            }
            if ((flags & 2) != 0)
            {
                s += dia.ToString();
                s += (dia > 1) ? " dias" : " dia";
            }
            if (s == "")
                s = "0 dias";

            return s;
        }

        public static bool operator <(Prazo a, Prazo b)
        {
            if (a.ano != b.ano) return a.ano < b.ano;
            if (a.mes != b.mes) return a.mes < b.mes;
            if (a.dia != b.dia) return a.dia < b.dia;
            return false;
        }

        public static bool operator >=(Prazo a, Prazo b)
        {
            return !(a < b);
        }

        public static bool operator >(Prazo a, Prazo b)
        {
            return (a != b) && (a >= b);
        }

        public static bool operator <=(Prazo a, Prazo b)
        {
            return (a == b) || (a < b);
        }

        /// <summary>
        /// Starts at the first of the month so adding months cannot spill past a short month, then
        /// clamps the original day. For example, 31 January plus one month in a non-leap year
        /// starts at 1 February, clamps 31 to 28 and lands on the 28th, before prazo.dia more days
        /// are added.
        /// </summary>
        public static DateTime AdicionarAData(DateTime data, Prazo prazo)
        {
            DateTime r = new DateTime(data.Year, data.Month, 1);
            r = r.AddYears(prazo.ano);
            r = r.AddMonths(prazo.mes);
            int diasDoMes = DateTime.DaysInMonth(r.Year, r.Month);
            int dia = (data.Day > diasDoMes) ? diasDoMes : data.Day;
            r = r.AddDays(dia - 1 + prazo.dia);
            return r;
        }

        /// <summary>
        /// Days above 30 become whole months plus a remainder, and months above 11 become whole
        /// years. A negative day borrows one month, and a negative month borrows one year.
        /// </summary>
        private void normalizar()
        {
            if (dia > 30)
            {
                mes += dia / 30;
                dia %= 30;
            }
            else if (dia < 0)
            {
                mes -= 1;
                dia += 30;
            }
            if (mes > 11)
            {
                ano += mes / 12;
                mes %= 12;
            }
            else if (mes < 0)
            {
                ano--;
                mes += 12;
            }
        }
    }
}
