/*
 * Keeps a single tracker alive across scene loads that counts runs and rooms, deals rooms from one
 * deck per difficulty group, and times interstitial ads. Check must be called first, because it
 * creates the instance and supplies the settings that Start and DidInterstitial read.
 * SetupRoomShuffle must run before GetRoom.
 */
using System;
using UnityEngine;

public class RunTracker : MonoBehaviour
{
	protected static RunTracker instance;
	private GameSettings settings;
	public int runs;
	public int rooms;

	private RoomDeck[] roomDecks;

	[Serializable]
	public class RoomDeck
	{
		internal GameObject[] rooms;
		private int current = -1;
		internal GameObject GetNext()
		{
			// A new deck (current is -1) or a finished one is reshuffled. If the previous last
			// room comes up first, it is swapped with a random later slot, since Range's upper
			// bound is exclusive. Example: for rooms A, B, C with B last and a shuffle of B, A, C,
			// r is 1 or 2, so B moves away. A one-room deck always repeats.
			if (current < 0 || rooms.Length <= current+1)
			{
				var last = current >= 0 ? rooms[current] : null;
				current = 0;
				rooms.Shuffle();
				if (rooms.Length > 1 && rooms[0] == last)
				{
					var r = UnityEngine.Random.Range(1, rooms.Length);
					rooms[0] = rooms[r];
					rooms[r] = last;
				}
			}
			else
			{
				current += 1;
			}

			return rooms[current];
		}
	}

	public static RunTracker Check(GameSettings settings)
	{
		if (instance == null)
		{
			instance = new GameObject("RunTracker").AddComponent<RunTracker>();
			DontDestroyOnLoad(instance);
			instance.roomDecks = null;
		}

		instance.settings = settings;
		return instance;
	}

	private void Start () 
	{
		rooms = 0;
		timeInterstitial = settings.adController.interstitials.delayFirst;
	}

	internal void SetupRoomShuffle(DifficultyGroup[] difficultyGroups)
	{
		// Decks are built only once, so later calls keep each deck's position.
		if (roomDecks != null)
		{
			return;
		}
		roomDecks = new RoomDeck[difficultyGroups.Length];
		for (int i = 0; i < difficultyGroups.Length; i++)
		{
			var newRoomDeck = new RoomDeck();
			var newRooms = difficultyGroups[i].rooms;
			newRoomDeck.rooms = new GameObject[newRooms.Length];
			newRooms.CopyTo(newRoomDeck.rooms, 0);
			roomDecks[i] = newRoomDeck;
		}
	}

	public void AddRoom()
	{
		rooms += 1;
	}

	public void AddRun()
	{
		runs += 1;
		GameController.gameController.runsTotal.Value += 1;
	}

	public float timeInterstitial = -1;

	public bool ShouldInterstitial()
	{
		// Until Start runs, the -1 default makes this true.
		if (Time.time > timeInterstitial)
		{
			return true;
		}
		return false;
	}

	public void DidInterstitial()
	{
		timeInterstitial = Time.time + settings.adController.interstitials.delayBetween;
	}

	internal GameObject GetRoom(int i)
	{
		return roomDecks[i].GetNext();
	}
}
