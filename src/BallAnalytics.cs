/*
 * Sends gameplay and rewarded-video events to Unity Analytics through one lazily created shared
 * instance. Each public Track method pairs a fixed event name with a parameter dictionary from a
 * matching Build method. Every Build method finishes by calling AddExperimentsInfo, so each event
 * also carries the experiments assigned to Experiments at the moment of the call. Experiments must
 * therefore be set before tracking for those entries to appear.
 */
using UnityEngine.Analytics;
using SaltrSDK.Domain;
using System.Collections.Generic;
using Welnora.Core.Utils;


public class BallAnalytics
{
	#region Event Names

	private const string CustomEventBoardPassed			= "BoardPassed";
	private const string CustomEventBoardFailed			= "BoardFailed";
	private const string CustomEventGamePlayed			= "GamePlayed";
	private const string CustomEventCharacterUnlocked	= "CharacterUnlocked";
	private const string CustomEventStipeVideoWatched	= "StipeVideoWatched";
	private const string CustomEventChestVideoWatched	= "ChestVideoWatched";
	private const string CustomEventReviveVideoWatched	= "ReviveVideoWatched";
	private const string CustomEventOfferVideoWatched	= "OfferVideoWatched";
	private const string CustomEventShareTapped			= "ShareTapped";

	#endregion

	#region Other Public Properties

	/// <summary>
	/// Backing field for Instance. The constructor is public, so separately constructed objects
	/// keep their own Experiments and do not see values set on this one.
	/// </summary>
	private static BallAnalytics instance;

	/// <summary>
	/// Write-only from outside; it is read only by AddExperimentsInfo to tag every outgoing event.
	/// </summary>
	public List<SLTExperiment> Experiments{private get; set;}

	public BallAnalytics( )
	{
		
	}

	public static BallAnalytics Instance
	{
		get
		{
			// Created on first read, so all callers using Instance share the same Experiments
			// list.
			if ( instance == null )
			{
				instance = new BallAnalytics();
			}
			
			return instance;
		}
	}

	#endregion

	#region Public Methods

	public void TrackBoardPassed( string boardName )
	{
		Analytics.CustomEvent( CustomEventBoardPassed, BuildBoardPassedData( boardName ) );
	}

	public void TrackBoardFailed( string boardName )
	{
		Analytics.CustomEvent( CustomEventBoardFailed, BuildBoardFailedData( boardName ) );
	}

	public void TrackGamePlayed( int score, bool isHighscore, bool reviveUsed, float sessionLength )
	{
		Analytics.CustomEvent( CustomEventGamePlayed, BuildGamePlayedData( score, isHighscore, reviveUsed, sessionLength ) );
	}

	public void TrackCharacterUnlock( string characterId )
	{
		Analytics.CustomEvent( CustomEventCharacterUnlocked, BuildCharacterUnlockData( characterId ) );
	}

	public void TrackStripeVideoWatched()
	{
		Analytics.CustomEvent(CustomEventStipeVideoWatched, this.BuildGenericData());
	}

	public void TrackChestVideoWatched()
	{
		Analytics.CustomEvent(CustomEventChestVideoWatched, this.BuildGenericData());
	}

	public void TrackReviveVideoWatched() 
	{
		Analytics.CustomEvent(CustomEventReviveVideoWatched, this.BuildGenericData());
	}

	public void TrackOfferVideoWatched()
	{
		Analytics.CustomEvent(CustomEventOfferVideoWatched, this.BuildGenericData());
	}

	public void TrackShareTapped()
	{
		Analytics.CustomEvent(CustomEventShareTapped, this.BuildGenericData());
	}

	#endregion

	#region Event Tracking Methods

	/// <summary>
	/// The experiment entries are added after "BoardName". Their "Experiment_" prefix keeps them
	/// from replacing it.
	/// </summary>
	private Dictionary<string,object> BuildBoardPassedData( string boardName )
	{
		var data = new Dictionary<string,object>
		{
			{ "BoardName",		boardName },
		};
		
		AddExperimentsInfo( data );
		
		return data;
	}

	private Dictionary<string, object> BuildBoardFailedData( string boardName )
	{
		var data = new Dictionary<string, object>
		{
			{ "BoardName", boardName },
		};
		
		AddExperimentsInfo( data );
		
		return data;
	}

	private Dictionary<string,object> BuildGamePlayedData( int score, bool isHighscore, bool reviveUsed, float sessionLength )
	{
		var data = new Dictionary<string, object>
		{
			{ "Score",			score },
			{ "IsHighScore",	isHighscore },
			{ "ReviveUsed",		reviveUsed },
			{ "SessionLength",	sessionLength }
		};
		
		AddExperimentsInfo( data );
		
		return data;
	}

	private Dictionary<string,object> BuildCharacterUnlockData( string characterId )
	{
		var data = new Dictionary<string, object>
		{
			{ "CharacterId", characterId }
		};
		
		AddExperimentsInfo( data );
		
		return data;
	}

	/// <summary>
	/// Used by the video and share events. When no experiments are set, the payload is an empty
	/// dictionary.
	/// </summary>
	private Dictionary<string,object> BuildGenericData()
	{
		var data = new Dictionary<string, object>();
		AddExperimentsInfo( data );
		return data;
	}

	#endregion

	#region Private Methods

	private void AddExperimentsInfo( Dictionary<string,object> data )
	{
		// Entries are added only when the list holds experiments; otherwise the data is returned
		// unchanged.
		if (!Experiments.IsNullOrEmpty())
		{
			Experiments.ForEach( (ex) =>
			                    {
				// For example, token "abc" with partition "B" adds key "Experiment_abc" with value
				// "B". Two experiments sharing a token would make Dictionary.Add throw.
				data.Add( "Experiment_" + ex.Token, ex.Partition );
				
			} );
		}
	}
	#endregion
}
