using System.Collections.Generic;  // Dictionary<> 레퍼런스를 사용하기 위해
using UnityEngine;                 // Vector3, JsonUtility 레퍼런스를 사용하기 위해
using System.IO;                   // Stream Reader를 사용하기 위해

public class SoundPlayer : MonoBehaviour
{
    // Source of the sound
    public AudioSource  _Audio;
    public AudioClip    _TargetClip;                    // 참조할 클립 정보
    public bool         _bLoop;                         // 루프 재생 여부
    public float        _StopCompleteTime;              // 재생 지연 수치용
    public static float s_SOUNDSTOP_INTERVAL = 0.1f;    // 재생 지연 수치용(상수값)
    public static float s_EFFECTSOUND_VOL = 0.6f;       // 효과음 볼륨

    void Start()
    {
        // 시점 모니터가 있는 카메라의 레퍼런스 받아옴
        Camera Cam = Camera.main;
        if (Cam == null)
        {
            Cam = Camera.allCameras[0];
        }

        // 만약 렌더링 주체가 가동된 카메라가 한 개가 아닐 경우를 대비
        transform.parent = Cam.transform;
        
        // The source is created in Start, so clip and loop flag must be set by the caller before
        // the first frame.
        _Audio = gameObject.AddComponent<AudioSource>();
        _Audio.loop = _bLoop;
        _Audio.playOnAwake = false;                 // 실행시 자동으로 플레이하지 않음
        _Audio.clip = _TargetClip;
        _Audio.volume = s_EFFECTSOUND_VOL;           // 효과음 볼륨
        _Audio.Play();
    }

    void Update()
    {
        // 재생 중단 수일 경우 Fade Out 처리
        if( 0.0f != _StopCompleteTime )
        {
            // Example with the 0.1 s interval: 0.05 s left gives ratio 0.5 and volume 0.3. At
            // ratio zero or below the source is stopped.
            float ratio = ( _StopCompleteTime - Time.realtimeSinceStartup ) / s_SOUNDSTOP_INTERVAL;
            _Audio.volume = ratio * s_EFFECTSOUND_VOL;
            if( 0.0f >= ratio )
            {
                _Audio.Stop();
            }
        }

        // 오디오 리소스가 작동 중인지 확인
        if( false == _Audio.isPlaying )
        {
            // 싱글톤 레퍼런스의 재생중인 사운드 목차에서 본인을 제거
            SoundManager.s_Inst._mapPlayingList.Remove( this.name );

            // 본 인스턴스의 게임오브젝트 파괴
            GameObject.Destroy( this.gameObject );
        }
    }

    // 중단여부
    public void SetStop()
    {
        // Calling again restarts the 0.1 s fade window from the current time.
        _StopCompleteTime = Time.realtimeSinceStartup + s_SOUNDSTOP_INTERVAL;
    }
}
