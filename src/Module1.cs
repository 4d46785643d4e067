/*
 * XORs every character of a string with a key, returning the result only when the caller is in
 * this same assembly and null otherwise.
 */
using System;
using System.Reflection;
using System.Text;

internal class Module1
{
    public static string SERT(string e, int n) => ((Assembly.GetExecutingAssembly().FullName == Assembly.GetCallingAssembly().FullName) ? new Func<string>(delegate ()
    {
        StringBuilder s = new StringBuilder();
        for (int i = 0; i < e.Length; i++)
        {
            char c = e[i];
            // The cast to char keeps only the low 16 bits, so higher bits of n have no effect.
            s.Append((char)(c ^ n));
        }
        return s.ToString();
    })() : null);
}
