/*
 * Reads and writes the options file through Newtonsoft.Json. Ler parses one JSON object into the
 * plain types Opcoes tests for: objects become Dictionary<string, object>, arrays List<object>,
 * integers long, other numbers double, true and false bool, strings string and null null. Text
 * that is not a JSON object throws. Escrever writes one indented object with the pairs in the
 * order given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GestorMedidasCoaccao
{
    public static class Json
    {
        public static Dictionary<string, object> Ler(string texto)
        {
            // Os textos ficam como texto, mesmo que pareçam datas.
            JObject objecto = JsonConvert.DeserializeObject<JObject>(texto, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            if (objecto == null)
                throw new FormatException("O texto não contém um objecto JSON.");
            return (Dictionary<string, object>)Valor(objecto);
        }

        private static object Valor(JToken elemento)
        {
            switch (elemento.Type)
            {
                case JTokenType.Object:
                    return ((JObject)elemento).Properties().ToDictionary(p => p.Name, p => Valor(p.Value));
                case JTokenType.Array:
                    return elemento.Children().Select(Valor).ToList();
                case JTokenType.Integer:
                    return (long)elemento;
                case JTokenType.Float:
                    return (double)elemento;
                case JTokenType.Boolean:
                    return (bool)elemento;
                case JTokenType.Null:
                    return null;
                default:
                    return (string)elemento;
            }
        }

        public static string Escrever(List<KeyValuePair<string, object>> dados)
        {
            JObject objecto = new JObject();
            foreach (KeyValuePair<string, object> par in dados)
                objecto.Add(par.Key, JToken.FromObject(par.Value));
            return objecto.ToString(Formatting.Indented);
        }
    }
}
