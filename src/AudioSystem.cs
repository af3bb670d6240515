/*
 * Plays one-shot sound effects through the AudioSource on the same GameObject. Each SoundFx value
 * is matched to an inspector-assigned clip, and nothing plays while MainSystem has sound effects
 * turned off.
 */
using UnityEngine;
using DummiesMan;

public class AudioSystem : MonoSingleton<AudioSystem>
{
    private AudioSource _soundFxAudio;        //사운드 재생기

    public AudioClip _click;            // 버튼 클릭 사운드
    public AudioClip _exit;             // 홈으로 나가기 버튼음
    public AudioClip _Firework;        // 팡팡팡 폭죽사운드
    public AudioClip _CircleFirework;   //동그라미 모양사운드
    public AudioClip _PaperFirework;   //팝페이퍼 모양사운드
    public AudioClip _PaperFirework2;   //팝페이퍼 모양사운드
    public AudioClip _Gift;            // 깃펑
    public AudioClip _BOMB;             //폭탄사운드

    private void Start()
    {
        // The AudioSource is read in Start, so an AudioPlayer call made before Start has run has
        // no source to play through.
        _soundFxAudio = this.GetComponent<AudioSource>();
    }

    public void AudioPlayer(SoundFx sound)
    {
        // This check comes before the switch, so turning sound effects off silences every clip.
        if (MainSystem.inst.isSOUNDFX_OFF)
        {
            return;
        }

        // A SoundFx value with no case here plays nothing, and a clip left unassigned in the
        // inspector gives nothing to hear.
        switch (sound)
        {
            case SoundFx.CLICK:
                // PlayOneShot lets clips overlap on the same source instead of cutting off one
                // that is still playing.
                _soundFxAudio.PlayOneShot(_click);
                break;

            case SoundFx.FireWork:
                _soundFxAudio.PlayOneShot(_Firework);
                break;

            case SoundFx.CircleFirework:
                _soundFxAudio.PlayOneShot(_CircleFirework);
                break;

            case SoundFx.PaperFirework:
                _soundFxAudio.PlayOneShot(_PaperFirework);
                break;

            case SoundFx.PaperFirework2:
                _soundFxAudio.PlayOneShot(_PaperFirework2);
                break;

            case SoundFx.Gift:
                _soundFxAudio.PlayOneShot(_Gift);
                break;

            case SoundFx.EXIT:
                _soundFxAudio.PlayOneShot(_exit);
                break;
            case SoundFx.BOMB:
                _soundFxAudio.PlayOneShot(_BOMB);
                break;
        }
    }
}
