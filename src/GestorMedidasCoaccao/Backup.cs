/*
 * Copies an existing file next to itself with ".bak" appended, overwriting any earlier copy. It
 * returns false instead of throwing when the path is empty, the file is missing or the copy fails.
 */
using System;
using System.IO;

namespace GestorMedidasCoaccao
{
    public static class Backup
    {
        public static bool Proteger(string caminho)
        {
            try
            {
                if (String.IsNullOrEmpty(caminho) || !File.Exists(caminho))
                {
                    return false;
                }
                File.Copy(caminho, caminho + ".bak", true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
