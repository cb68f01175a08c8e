/*
 * Option bits for PlaySound-style calls, combined with bitwise OR. For example, SND_ASYNC |
 * SND_FILENAME = 0x00020001 plays a file by name and returns at once. SND_SYNC is 0, so it cannot
 * be found with an & test; it simply means SND_ASYNC is absent. Several members share bits:
 * SND_RESOURCE (0x00040004) includes the SND_MEMORY bit 0x0004, so (flags & SND_MEMORY) != 0 is
 * also true for a resource sound. To tell them apart, compare against the full value or check the
 * bit only SND_RESOURCE carries, 0x00040000. All values fit in an int, and none uses the sign bit.
 */
using System;

namespace BrireVel.Common
{
	#region SoundFlags

	/// <summary>
	/// Play audio file options. Controls how the sound is played.
	/// </summary>
	[Flags]
	public enum SoundFlags
	{
		/// <summary>
		/// The sound is played synchronously, and 
		/// PlaySound returns after the sound 
		/// event completes.
		/// </summary>
		SND_SYNC = 0x0000,
		/// <summary>
		/// The sound is played asynchronously and
		/// PlaySound returns immediately after
		/// beginning the sound. To terminate an 
		/// asynchronously played waveform sound,
		/// call PlaySound with pszSound set to NULL
		/// (not supported by Windows 95/98/Me).
		/// </summary>
		SND_ASYNC = 0x0001,
		/// <summary>
		/// No default sound event is used. If the
		/// sound cannot be found, PlaySound returns
		/// silently without playing the default sound.
		/// </summary>
		SND_NODEFAULT = 0x0002,
		/// <summary>
		/// The sound in pszSound is a memory-file (RIFF)
		/// wave file. If this flag is specified pszSound 
		/// parameter must point to a memory image of a 
		/// waveform sound that has been loaded into memory.
		/// </summary>
		SND_MEMORY = 0x0004,
		/// <summary>
		/// The sound will continue to play until the
		/// PlaySound function is called again with 
		/// the <paramref name="pszSound">pszSound</paramref> 
		/// parameter set to NULL. You must also specify 
		/// the SND_ASYNC flag to indicate an asynchronous sound event.
		/// </summary>
		SND_LOOP = 0x0008,
		/// <summary>
		/// Sound events that are already playing are 
		/// not interrupted if the specified sound
		/// event can't be found. Normally, when a sound 
		/// event can't be found, the currently playing 
		/// sound event is stopped and the default 
		/// beep is played.
		/// </summary>
		SND_NOSTOP = 0x0010,
		/// <summary>
		/// If the driver is busy, return immediately 
		/// without playing the sound.
		/// </summary>
		SND_NOWAIT = 0x00002000,
		/// <summary>
		/// When the sound event is associated with an 
		/// audio file, the <paramref name="pszSound">pszSound</paramref> 
		/// parameter specifies the alias of a system event. 
		/// Aliases are contained in the registry. 
		/// When the sound event is not associated with an 
		/// audio file, the <paramref name="pszSound">pszSound</paramref> 
		/// parameter specifies an entry in the WIN.INI file 
		/// that identifies an audio file to play for the system
		/// sound event. If the sound event is listed in the 
		/// [sounds] section but has no associated audio file, 
		/// no sound is played. If no entry is listed in the 
		/// [sounds] section, the pszSound parameter is treated 
		/// as a filename and the function attempts to play the 
		/// associated file. If the <paramref name="pszSound">pszSound</paramref> 
		/// is NULL, all currently playing waveform-audio sounds are stopped.
		/// </summary>
		SND_ALIAS = 0x00010000,
		/// <summary>
		/// Includes the SND_ALIAS bit: 0x00110000 &amp; 0x00010000 is non-zero, so a plain
		/// SND_ALIAS mask test also matches this value; check the 0x00100000 bit to single it out.
		/// </summary>
		SND_ALIAS_ID = 0x00110000, // Predefined Id's, not supported by: 95/98/ME
		/// <summary>
		/// The pszSound parameter specifies the name of a 
		/// WAV file. If a sound is played again before it 
		/// has finished being played, the current instance of 
		/// the event is stopped and the new instance is played.
		/// </summary>
		SND_FILENAME = 0x00020000,
		/// <summary>
		/// The pszSound parameter is an identifier in the resource file. 
		/// </summary>
		SND_RESOURCE = 0x00040004,
	}
	#endregion
}
