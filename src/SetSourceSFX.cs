/*
 * Start binds USTimelineContainer objects named for SFX sources 1 to 8 to the audio sources with
 * the matching number, in edit mode as well. One scan counts the named containers. Another puts
 * the transform of each audio source named SFX Source 1 to 8 into the slot for its number. A last
 * scan stores each container in timelinesForSfx and sets its AffectedObject from that slot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSourceSFX : MonoBehaviour
{
	public USTimelineContainer[] timelinesForSfx;

	/// <summary>
	/// Slot n-1 holds the transform for source n. It stays null when no audio source has that name,
	/// and if several share a name, the last one scanned wins.
	/// </summary>
	private Transform[] SfxSource;

	private int idx;

	private int ilosc;

	private bool one = true;

	private void Start()
	{
		if (this.one)
		{
			this.ilosc = 0;
			// This scan only counts, so the array below gets one entry per named container.
			USTimelineContainer[] timelineCountScan = (USTimelineContainer[])Object.FindObjectsOfType(typeof(USTimelineContainer));
			for (int i = 0; i < timelineCountScan.Length; i++)
			{
				USTimelineContainer timeline = timelineCountScan[i];
				if (timeline.name == "Timelines for SFX Source 1" || timeline.name == "Timelines for SFX Source 2" || timeline.name == "Timelines for SFX Source 3" || timeline.name == "Timelines for SFX Source 4" || timeline.name == "Timelines for SFX Source 5" || timeline.name == "Timelines for SFX Source 6" || timeline.name == "Timelines for SFX Source 7" || timeline.name == "Timelines for SFX Source 8")
				{
					this.ilosc++;
				}
			}
			this.SfxSource = new Transform[8];
			AudioSource[] audioSources = (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource));
			for (int j = 0; j < audioSources.Length; j++)
			{
				AudioSource audioSource = audioSources[j];
				if (audioSource.name == "SFX Source 1")
				{
					this.SfxSource[0] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 2")
				{
					this.SfxSource[1] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 3")
				{
					this.SfxSource[2] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 4")
				{
					this.SfxSource[3] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 5")
				{
					this.SfxSource[4] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 6")
				{
					this.SfxSource[5] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 7")
				{
					this.SfxSource[6] = audioSource.transform;
				}
				if (audioSource.name == "SFX Source 8")
				{
					this.SfxSource[7] = audioSource.transform;
				}
			}
			// Each container name passes at most one of the eight tests, so idx advances once per
			// match and ends at ilosc. Order follows the scan, not the number: containers for
			// sources 2 and 5 give length 2, with whichever is found first at index 0.
			this.timelinesForSfx = new USTimelineContainer[this.ilosc];
			this.idx = 0;
			USTimelineContainer[] timelineScan = (USTimelineContainer[])Object.FindObjectsOfType(typeof(USTimelineContainer));
			for (int k = 0; k < timelineScan.Length; k++)
			{
				USTimelineContainer timeline = timelineScan[k];
				if (timeline.name == "Timelines for SFX Source 1")
				{
					this.timelinesForSfx[this.idx] = timeline;
					// Container number n takes slot n-1, so a missing source leaves AffectedObject
					// null.
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[0];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 2")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[1];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 3")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[2];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 4")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[3];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 5")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[4];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 6")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[5];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 7")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[6];
					this.idx++;
				}
				if (timeline.name == "Timelines for SFX Source 8")
				{
					this.timelinesForSfx[this.idx] = timeline;
					this.timelinesForSfx[this.idx].AffectedObject = this.SfxSource[7];
					this.idx++;
				}
			}
			// Cleared so a repeated Start on this instance skips the rebinding.
			this.one = false;
		}
	}
}
