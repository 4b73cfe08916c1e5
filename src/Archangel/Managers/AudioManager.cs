/*
 * Holds the audio configuration loaded by GameSerializer and answers lookups against its random,
 * place and SFX tune lists. LoadAudio must run first, since every other method dereferences
 * AudioCfg. SaveAudio writes back the current configuration, including whatever AddAudio has added
 * since loading. Lookups return an empty string rather than null when nothing matches.
 */
using Archangel.GameItems;
using Archangel.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Archangel.Managers
{
	public class AudioManager
	{
		private AudioConfiguration AudioCfg;
		public void LoadAudio()
		{
			this.AudioCfg = GameSerializer.LoadAudioConfiguration();
		}
		public void SaveAudio()
		{
			GameSerializer.SaveAudioConfiguration(this.AudioCfg);
		}
		public string GetRandomAudioFilePath()
		{
			if (this.AudioCfg.RandomTunes.Count > 0)
			{
				// Random.Range with int bounds excludes the upper bound, so with 3 tunes the index
				// is 0, 1 or 2.
				int index = UnityEngine.Random.Range(0, this.AudioCfg.RandomTunes.Count);
				return this.AudioCfg.RandomTunes[index].File;
			}
			return string.Empty;
		}
		public string GetPlaceAudioFilePath(string Key)
		{
			// Find returns the first entry whose Key matches, so any later entry with the same key
			// is never reached.
			AudioInfo audioInfo = this.AudioCfg.PlaceTunes.Find((AudioInfo aii) => aii.Key == Key);
			if (audioInfo != null)
			{
				return audioInfo.File;
			}
			return string.Empty;
		}
		public string GetSFXFilePath(string Key)
		{
			AudioInfo audioInfo = this.AudioCfg.SfxTunes.Find((AudioInfo aii) => aii.Key == Key);
			if (audioInfo != null)
			{
				return audioInfo.File;
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the configuration's own list, not a copy.
		/// </summary>
		public IEnumerable<AudioInfo> GetRandomMusicEnumarator()
		{
			return this.AudioCfg.RandomTunes;
		}
		public IEnumerable<AudioInfo> GetPlaceMusicEnumarator()
		{
			return this.AudioCfg.PlaceTunes;
		}
		public IEnumerable<AudioInfo> GetSfxEnumarator()
		{
			return this.AudioCfg.SfxTunes;
		}
		public bool AddAudio(string Key, string File, string Description, AudioTypes SelectedAudioType)
		{
			bool result = false;
			AudioInfo item = new AudioInfo
			{
				Key = Key,
				File = File,
				Description = Description
			};
			switch (SelectedAudioType)
			{
			case AudioTypes.RandomMusic:
				// Random tunes are picked by index, never by key, so the key is cleared and no
				// uniqueness check applies.
				item.Key = string.Empty;
				this.AudioCfg.RandomTunes.Add(item);
				result = true;
				break;
			case AudioTypes.PlaceMusic:
				// Place and SFX entries need a non-empty key that is not already present; an empty
				// or duplicate key returns false and adds nothing.
				if (string.IsNullOrEmpty(Key) || this.AudioCfg.PlaceTunes.Find((AudioInfo t) => t.Key == Key) != null)
				{
					result = false;
				}
				else
				{
					this.AudioCfg.PlaceTunes.Add(item);
					result = true;
				}
				break;
			case AudioTypes.SFX:
				if (string.IsNullOrEmpty(Key) || this.AudioCfg.SfxTunes.Find((AudioInfo t) => t.Key == Key) != null)
				{
					result = false;
				}
				else
				{
					this.AudioCfg.SfxTunes.Add(item);
					result = true;
				}
				break;
			// Any other audio type adds nothing and returns false.
			default:
				result = false;
				break;
			}
			return result;
		}
	}
}
