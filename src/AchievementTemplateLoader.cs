/*
 * Loads objective templates into a static list: one per row of the Achievements CSV resource, then
 * four fixed character-unlock templates. GetTemplate looks them up by ID and is what
 * AchievementHandler uses to build its achievements, so loading has to happen first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LumenWorks.Framework.IO.Csv;
using System.Data;

public class AchievementTemplateLoader
{
	// Variables
	private static IList<ObjectiveTemplate> m_LoadedTemplates = new List<ObjectiveTemplate>();
	
	// Methods.
	public static void LoadAchievementTemplates()
	{
		TextAsset templateRaw = Resources.Load("Data/Achievements/Achievements") as TextAsset;
		
		Stream csvStream = new MemoryStream(templateRaw.bytes); 
		
		StreamReader streamReader = new StreamReader(csvStream); 
		
		// The true argument treats the first CSV row as headers, which become the DataTable column
		// names.
		CsvReader csv = new CsvReader(streamReader, true);
		
		DataTable mainTable = new DataTable();
		mainTable.Load(csv);
		
		for( int i = 0; i < mainTable.Rows.Count; ++i)
		{
			ObjectiveTemplate temp = new ObjectiveTemplate();
			
			temp.Init( mainTable.Rows[i], false );
			
			m_LoadedTemplates.Add( temp );
		}
		// These unlock templates are built in code rather than read from the CSV, each pairing a
		// character with its own goal.
		ObjectiveTemplate unlocklali = new ObjectiveTemplate();
		unlocklali.Init( PlayerAvataretards.Lali, "Unlock Lali", new ObjectivePileDriveObjectGoal( 1500, 1500, 1));
		
		m_LoadedTemplates.Add( unlocklali );
		
		ObjectiveTemplate unlockchoocha = new ObjectiveTemplate();
		unlockchoocha.Init( PlayerAvataretards.Choocha, "Unlock Choocha", new ObjectiveEvadeGoal( 600, 600, 1));

		m_LoadedTemplates.Add( unlockchoocha );

		ObjectiveTemplate unlockzafar = new ObjectiveTemplate();
		unlockzafar.Init( PlayerAvataretards.Zafar, "Unlock Zafar", new ObjectiveUseGoal( "EnergyDrink", 1700, 1700, 1));

		m_LoadedTemplates.Add( unlockzafar );

		ObjectiveTemplate unlockbholi = new ObjectiveTemplate();
		unlockbholi.Init( PlayerAvataretards.Bholi, "Unlock Bholi", new ObjectiveRunGoal( 250000, 250000, 1));

		m_LoadedTemplates.Add( unlockbholi );	
	}
	
	/// <summary>
	/// Linear, case-insensitive search returning the first match, so templates loaded twice resolve
	/// to the earlier copy; an unknown ID logs an error and returns null.
	/// </summary>
	public static ObjectiveTemplate GetTemplate( string a_TemplateID )
	{
		for( int i = 0; i < m_LoadedTemplates.Count; ++i )
		{
			if( m_LoadedTemplates[i].TemplateID.Equals( a_TemplateID, StringComparison.OrdinalIgnoreCase ) )
			{
				return m_LoadedTemplates[i];
			}
		}
		
		Debug.LogError( "Could not find a template with id " + a_TemplateID );
		
		return null;
	}
}
