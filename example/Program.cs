// The example host: does a late-bound client's part, since these machines have no COM. It creates
// CostStdDataMgrClass once and calls CostStandardMgr_Interface's methods by name.
//   dotnet run --project example -- <Method> <args...> [> file]   one call
//   dotnet run --project example                                  one call a line from standard input
// int arguments are parsed, string ones taken as given ("..." quotes one with spaces), a byte[]
// argument is a file's path; overloads are told apart by their argument count. A string or int
// result is printed; a byte[] result goes to the file after a trailing '>', else its length is
// printed; null prints "null".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CostStandardMgr;

internal static class Program
{
    private static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        CostStandardMgr_Interface mgr = new CostStdDataMgrClass();
        if (args.Length > 0) return Call(mgr, new List<string>(args));
        int rc = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count > 0) rc |= Call(mgr, words);
        }
        return rc;
    }

    private static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
            else if (char.IsWhiteSpace(c) && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
            else (word = word ?? new StringBuilder()).Append(c);
        }
        if (word != null) words.Add(word.ToString());
        return words;
    }

    private static int Call(CostStandardMgr_Interface mgr, List<string> words)
    {
        string target = null;
        if (words.Count >= 3 && words[words.Count - 2] == ">")
        {
            target = words[words.Count - 1];
            words.RemoveRange(words.Count - 2, 2);
        }
        string name = words[0];
        List<string> given = words.Skip(1).ToList();
        MethodInfo method = typeof(CostStandardMgr_Interface).GetMethods()
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == given.Count);
        if (method == null)
        {
            Console.Error.WriteLine("no method " + name + " with " + given.Count + " arguments");
            return 2;
        }
        ParameterInfo[] pars = method.GetParameters();
        object[] values = new object[pars.Length];
        for (int i = 0; i < pars.Length; i++)
        {
            Type t = pars[i].ParameterType;
            if (t == typeof(int)) values[i] = int.Parse(given[i]);
            else if (t == typeof(byte[])) values[i] = File.ReadAllBytes(given[i]);
            else values[i] = given[i];
        }
        object res;
        try
        {
            res = method.Invoke(mgr, values);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            return 1;
        }
        byte[] bytes = res as byte[];
        if (res == null) Console.WriteLine("null");
        else if (bytes != null && target != null) { File.WriteAllBytes(target, bytes); Console.WriteLine(bytes.Length + " bytes written to " + target); }
        else if (bytes != null) Console.WriteLine(bytes.Length);
        else Console.WriteLine(res);
        return 0;
    }
}
