/*
 * Plays a looping wall sound while the wall rises and falls. Each Begin method starts the
 * game_wall sound and keeps its source, and each End method stops it and clears the field. With
 * effects off the source is null, so every call does nothing.
 */
using UnityEngine;


/// <summary>
/// 自动控制舞台箱子
/// </summary>
public class StageWall : MonoBehaviour {


    AudioSource as_skillWall;

    public void Pause()
    {
        SoundManager.Instance.PauseSoundOverlap(as_skillWall);
    }
    public void Resume()
    {
        SoundManager.Instance.ResumeSoundOverlap(as_skillWall);
    }

    void BeginRaise(){ //播放声音,墙壁升起的动画状态刚开始
        as_skillWall =  SoundManager.Instance.PlaySoundOverlap(SoundType.game_wall, true);
    }
    void EndRaise(){   //结束声音，墙壁升起的动画结束
		SoundManager.Instance.StopSoundOverlap(as_skillWall);
        as_skillWall = null;
    }
    void BeginDown(){  //播放声音，墙壁降下来的动画开始
        as_skillWall = SoundManager.Instance.PlaySoundOverlap(SoundType.game_wall, true);
    }
    void EndDown(){    //结束声音，墙壁降下来的动画结束
        SoundManager.Instance.StopSoundOverlap(as_skillWall);
        as_skillWall = null;
    }
}
