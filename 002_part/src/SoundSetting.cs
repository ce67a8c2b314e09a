/*
 * Toggles the music and sound flags in DataManager between 1 and 0, applies them through
 * SoundManager, saves them and updates the off marks. InitData must supply the DataManager before
 * any click.
 */
using UnityEngine;

/// <summary>
/// 音乐、音效开关，状态存在 DataManager（music/sound，1为开）
/// </summary>
public class SoundSetting : MonoBehaviour
{
	public BgMusicType bgMusicType;

	/// <summary>
	/// 关闭时显示的标记
	/// </summary>
	public GameObject musicOff;
	public GameObject soundOff;

	private DataManager _dataManager;

	public void InitData(DataManager dm)
	{
		_dataManager = dm;
		UpdateView();
	}

	public void OnMusicClicked()
	{
		_dataManager.music = _dataManager.music == 1 ? 0 : 1;
		// Turning music on enables the volume before playing bgMusicType; turning it off stops the
		// track before muting.
		if (_dataManager.music == 1)
		{
			SoundManager.Instance.IsPlayMusicVolume(true);
			SoundManager.Instance.PlayMusicSound(bgMusicType, true);
		}
		else
		{
			SoundManager.Instance.StopMusicSound(bgMusicType);
			SoundManager.Instance.IsPlayMusicVolume(false);
		}
		_dataManager.SaveMusicData();
		UpdateView();
	}

	public void OnSoundClicked()
	{
		_dataManager.sound = _dataManager.sound == 1 ? 0 : 1;
		SoundManager.Instance.IsPlayFxVolume(_dataManager.sound == 1);
		_dataManager.SaveMusicData();
		UpdateView();
	}

	void UpdateView()
	{
		musicOff.SetActive(_dataManager.music != 1);
		soundOff.SetActive(_dataManager.sound != 1);
	}
}
