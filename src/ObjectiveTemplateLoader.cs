using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

using LumenWorks.Framework.IO.Csv;

public class ObjectiveTemplateLoader
{
    /// <summary>
    /// Static and never cleared, so calling the load again appends a second copy of every template.
    /// </summary>
    private static IList<ObjectiveTemplate> m_LoadedTemplates = new List<ObjectiveTemplate>();
    /// <summary>
    ///  Loads the objectives for the game.
    /// </summary>
    public static void LoadObjectiveTemplates()
    {
        // The loader reads the Objectives resource and treats its first line as a header. A
        // missing or non-text asset makes _CSVText null, and the next line then fails.
        TextAsset _CSVText = Resources.Load("Data/Objectives/Objectives") as TextAsset;
        Stream _CSVStream = new MemoryStream(_CSVText.bytes);

        CsvReader _CSVReader = new CsvReader(new StreamReader(_CSVStream), true);
        DataTable _Table = new DataTable();
        _Table.Load(_CSVReader);

        // Rows are added in file order, which decides which template wins when ids repeat.
        for (int i = 0; i < _Table.Rows.Count; i++)
        {
            ObjectiveTemplate _DefaultObjective = new ObjectiveTemplate();
            _DefaultObjective.Init(_Table.Rows[i], true);

            m_LoadedTemplates.Add(_DefaultObjective);
        }
    }

    /// <summary>
    /// Get the template from the ObjectiveTemplate list that the achievement manager loaded at startup.
    /// </summary>
    /// <param name="a_TemplateID">Template ID of the ObjectiveTemplate that you are looking up.</param>
    /// <returns>An ObjectiveTeplate that has been loaded already</returns>
    public static ObjectiveTemplate GetTemplate(string a_TemplateID)
    {
        for (int i = 0; i < m_LoadedTemplates.Count; i++)
        {
            // The search is linear and case-insensitive, and the first match in load order wins.
            if (m_LoadedTemplates[i].TemplateID.Equals(a_TemplateID, StringComparison.InvariantCultureIgnoreCase))
            {
                return m_LoadedTemplates[i];
            }
        }
        // If we didn't find a template, this is a big issue.
        Debug.LogError("Could not find a template with id " + a_TemplateID);
        // Callers get null for an unknown id and must check for it.
        return null;
    }
}
