/*
 * Reads a table of tokens row by row with a cursor: NextRow moves to the next row and resets the
 * token position, and each Get method returns the current token and steps past it. The row index
 * starts at -1, so NextRow must be called before reading the first row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

public class TextFile
{
    private IList<IList<string>> m_Rows;

    private int m_CurrentTokenIndex;

    private int m_CurrentRowIndex = -1;

    public TextFile(IList<IList<string>> a_ParsedRows)
    {
        m_Rows = a_ParsedRows;
    }

    public bool NextRow()
    {
        m_CurrentRowIndex++;

        m_CurrentTokenIndex = 0;

        if (m_CurrentRowIndex > m_Rows.Count - 1)
        {
            return false;
        }

        return true;
    }

    public bool NextToken()
    {
        m_CurrentTokenIndex++;

        if (m_CurrentTokenIndex > m_Rows[m_CurrentRowIndex].Count)
        {
            return false;
        }

        return true;
    }

    public bool HasNext()
    {
        if (m_CurrentRowIndex >= m_Rows.Count)
        {
            return false;
        }

        return m_CurrentTokenIndex < m_Rows[m_CurrentRowIndex].Count;
    }

    /// <summary>
    /// A matching token is consumed, compared without case; otherwise the cursor steps back so the
    /// token can still be read.
    /// </summary>
    public bool IsNext(string a_Token)
    {
        if (HasNext() == false) { return false; }

        string token = GetString();

        if (token.Equals(a_Token, StringComparison.InvariantCultureIgnoreCase) == true)
        {
            return true;
        }

        m_CurrentTokenIndex--;
        return false;
    }

    public string GetString()
    {
        return m_Rows[m_CurrentRowIndex][m_CurrentTokenIndex++];
    }

    public int GetInt()
    {
        return int.Parse(m_Rows[m_CurrentRowIndex][m_CurrentTokenIndex++]);
    }

    public float GetFloat()
    {
        // The decimal separator is forced to a point, so "1.5" parses as 1.5 even where the
        // current culture writes 1,5.
        System.Globalization.CultureInfo customCulture =
            (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
        customCulture.NumberFormat.NumberDecimalSeparator = ".";

        return float.Parse(m_Rows[m_CurrentRowIndex][m_CurrentTokenIndex++], customCulture);
    }
	
	//If the string is "false" or a 0 then this functions returns false, else it returns true
    public bool GetBool()
    {
        string boolString = GetString();

        bool rv = true;

        // Case is ignored, so "FALSE" also gives false, while an empty token gives true.
        rv &= !boolString.Equals(bool.FalseString, StringComparison.InvariantCultureIgnoreCase);
        rv &= !(boolString == "0");

        return rv;
    }
}
