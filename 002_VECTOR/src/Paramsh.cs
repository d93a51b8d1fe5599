/*
 * Holds nine internal static string-to-int dictionaries shared across the assembly. None is
 * initialized here, so each stays null until assigned, and a lookup before that throws.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;

internal class Paramsh
{
    internal static Dictionary<string, int> ParamTable1;
    internal static Dictionary<string, int> ParamTable2;
    internal static Dictionary<string, int> ParamTable3;
    internal static Dictionary<string, int> ParamTable4;
    internal static Dictionary<string, int> ParamTable5;
    internal static Dictionary<string, int> ParamTable6;
    internal static Dictionary<string, int> ParamTable7;
    internal static Dictionary<string, int> ParamTable8;
    internal static Dictionary<string, int> ParamTable9;
}
