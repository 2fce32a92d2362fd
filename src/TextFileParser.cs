/*
 * Turns text into rows of tokens for TextFile. Lines break at \n or \r and tokens at each space or
 * tab; double quotes keep spaces inside one token, and a token that begins with // drops the rest
 * of the line. Empty rows are left out, and null or empty text gives null. For example, move 3 "a
 * b" // note yields the row move, 3, a b.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public sealed class TextFileParser
{
    public static TextFile ParseText(string a_Text)
    {
        if (a_Text == null || a_Text.Length == 0) { return null; }

        string txt = a_Text;
        int txtLength = txt.Length;
        int index = 0;
        bool ignoreTrim = false;

        IList<IList<string>> parsedRows = new List<IList<string>>();

        while (index < txtLength)
        {
            IList<string> tokenList = new List<string>();
            string token = string.Empty;

            while (index < txtLength && txt[index] != '\n' && txt[index] != '\r')
            {
                if (token == "//")
                {
                    for (; index < txtLength && txt[index] != '\n'; index++) { }
                    token = string.Empty;
                    break;
                }
                //If we have a quote, set the flag
                if (txt[index] == '"')
                {
                    ignoreTrim = true;
                    index++;

                    while (index < txtLength && txt[index] != '"')
                    {
                        // A backslash before a quote is skipped so the quote joins the token, and
                        // backslash-n becomes the platform newline.
                        if (index + 1 < txtLength && txt[index] == '\\' && txt[index + 1] == '"')
                        {
                            index++;
                        }
                        if (index + 1 < txtLength && txt[index] == '\\' && txt[index + 1] == 'n')
                        {
                            token += Environment.NewLine;
                            index += 2;
                        }
                        else
                        {
                            token += txt[index];
                            index++;
                        }
                    }

                    index++;
                }
                else if (txt[index] == ' ' || txt[index] == '\t')
                {
                    // Separators are not merged, so two spaces in a row add an empty token.
                    tokenList.Add(String.Copy(ignoreTrim ? token : token.Trim()));
                    token = string.Empty;
                    index++;
                    ignoreTrim = false;
                }
                else
                {
                    token += txt[index];
                    index++;
                }
            }

            if (ignoreTrim == false)
            {
                token = token.Trim();
            }

            if (token != "//" && token.Length > 0)
            {
                tokenList.Add(String.Copy(token));
            }

            if (tokenList.Count > 0)
            {
                parsedRows.Add(tokenList);
            }

            // Skipping one character passes the line break; with \r\n the \n then forms an empty
            // line that is not kept.
            index++;

            ignoreTrim = false;
        }

        return new TextFile(parsedRows);
    }
}
