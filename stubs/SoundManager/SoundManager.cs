// Stand-in for the sound library's SoundManager: keeps each channel's clip, loop flag and volume, plays nothing.
using System.Collections.Generic;
using UnityEngine;

public class SoundManager
{
	public class Channel
	{
		public AudioClip Clip;
		public bool Loop;
		public float Volume = 1f;
		public bool Playing;
	}

	static SoundManager instance;
	public Dictionary<int, Channel> Channels = new Dictionary<int, Channel>();

	public static SoundManager GetSingleton()
	{
		if (instance == null)
			instance = new SoundManager();
		return instance;
	}

	// Plays on the given channel, or on a new one when none is given; returns the channel.
	public int PlayClip(AudioClip clip, bool loop, int channel = -1)
	{
		if (channel < 0)
		{
			channel = 0;
			while (Channels.ContainsKey(channel))
				channel++;
		}
		Channel playing = new Channel();
		playing.Clip = clip;
		playing.Loop = loop;
		playing.Playing = true;
		Channels[channel] = playing;
		return channel;
	}

	public void SetVolume(int channel, float volume)
	{
		if (Channels.ContainsKey(channel))
			Channels[channel].Volume = volume;
	}

	// The fade ends at once.
	public void SetVolume(int channel, float volume, float fadeTime)
	{
		SetVolume(channel, volume);
	}

	public void StopChannel(int channel)
	{
		if (Channels.ContainsKey(channel))
			Channels[channel].Playing = false;
	}
}
