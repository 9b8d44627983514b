using System.Collections.Generic;  // Dictionary<> 레퍼런스를 사용하기 위해
using UnityEngine;                 // Vector3, JsonUtility 레퍼런스를 사용하기 위해
using System.IO;                   // StreamReader를 사용하기 위해

public class SoundClip
{
    public AudioClip    _Clip       = null;
    public float        _startTime  = 0.0f;
}

public class SoundManager : MonoBehaviour
{
    public static SoundManager s_Inst = null;

    // 외부 노출용 변수 모음 (수정 대상의 값으로 사용이 어려운 것들)
    public static string    s_SOUNDMGR_NAME = "AudioManager";               // 사운드 오브젝트의 이름
    public static string    s_PATH_BUTTONSOUNDPATH = "Sound/Buttons/";      // 버튼 사운드 경로
    public static float     s_BGM_STOP_DELAY = 0.5f;                        // BGM 교체시 딜레이
    public static float     s_SOUND_EFFECT_DELAY = 0.5f;                    // 재호출중첩으로 인한 사운드 음색 깨짐현상 방어용

    // BGM 처리용
    [HideInInspector]
    public string               _CurrBGM;               // 현재 BGM
    [HideInInspector]
    public bool                 _IsLoopBGM;             // 현재 실행중인 BGM의 반복 플레이 여부
    [HideInInspector]
    public int                  _PlayCnt;               // 현재 BGM의 실행 횟수 저장용
    [HideInInspector]
    public bool                 _IsMute;                // 음소거 처리 여부
    [HideInInspector]
    public AudioSource          _CamAudio;              // 사운드 기록용으로 탑재된 카메라의 오디오 리소스
    [HideInInspector]
    public int                  _Idx;                   // 사운드 구분용 인덱스
    [HideInInspector]
    public float                _BGMStopCompleteTime;   // BGM의 Fade Out 전용 변수

    [HideInInspector]
    public Dictionary<string, SoundClip>    _mapSoundClip       = new Dictionary<string, SoundClip>();      // 시비용 사운드 정보 저장
    [HideInInspector]
    public Dictionary<string, SoundPlayer>  _mapPlayingList     = new Dictionary<string, SoundPlayer>();    // 현재 실행 중인 사운드에 대한 정보를 저장

    void Awake()
    {
        s_Inst = this;  // 싱글톤 패턴 (사운드 매니저가 씬에 무한대로 있는 것을 피하기 위해 간단하게 사용)
    }


    // Start is called before the first frame update
    public void Start()
    {
        _Idx = 0;

        // 사운드 기록용 카메라의 레퍼런스 받아옴
        Camera Cam = Camera.main;
        if( null == Cam )
        {
            Cam = Camera.allCameras[ 0 ];
        }

        // 사운드 기록용 카메라에 AudioSource 레퍼런스 유무 확인 후 없으면 추가
        if( null == Cam.GetComponent<AudioSource>() )
        {
            _CamAudio = Cam.gameObject.AddComponent<AudioSource>();
        }

        // 사운드 기록용 카메라의 AudioSource 레퍼런스 저장
        _CamAudio = Cam.GetComponent<AudioSource>();
        
        _CamAudio.playOnAwake = true;
    }

    // Update is called once per frame
    void Update()
    {
        // 현재 소지하는 오디오 리소스가 실행중이 아니고 현재 BGM의 이름은 공백이 아닐 경우
        if (false == _CamAudio.isPlaying && string.Empty != _CurrBGM)
        {
            // 현재 BGM의 루프 특성이 설정되지 않았거나, 하나의 BGM이 재생된 상태가 아닌 경우 함수 종료
            if( 0 < _PlayCnt
                && false == _IsLoopBGM)
                return;

            // 현재 BGM 클립이 등록되어 있을 경우
            SoundClip targetClip = null;
            // Only clips registered through AddClip can play as BGM. A looping track re-enters
            // here only if the source stopped, and a non-looping one never restarts once _PlayCnt
            // is above zero.
            if( _mapSoundClip.TryGetValue( _CurrBGM, out targetClip ) )
            {
                if( false == _IsMute )
                {
                    // Restores full volume because a finished fade leaves the source at zero or
                    // below.
                    _CamAudio.volume = 1.0f;
                }
                _CamAudio.clip = targetClip._Clip;
                _CamAudio.loop = _IsLoopBGM;
                _CamAudio.Play();

                // 실행 횟수 증가
                _PlayCnt ++;
            }
        }

        // BGM Fade Out 전용 처리
        if( _BGMStopCompleteTime != 0.0f )
        {
            // Linear fade over s_BGM_STOP_DELAY. With 0.5 s and 0.25 s left, volume is 0.5. It
            // goes negative once the deadline passes.
            float    volume = ( _BGMStopCompleteTime - Time.realtimeSinceStartup ) / s_BGM_STOP_DELAY;
            if( false == _IsMute )
            {
                _CamAudio.volume = volume;
            }

            // 페이드 아웃이 끝났다면 초기화
            if( 0.0f >= volume )
            {
                // Stopping here lets the next Update start the new _CurrBGM. PlayBGM reset
                // _PlayCnt, and the isPlaying check holds the new track back until the fade ends.
                _CamAudio.Stop();
                _BGMStopCompleteTime = 0.0f;
            }
        }
    }

    void OnDestroy()
    {
        s_Inst = null;  // 싱글톤 패턴 (사운드 매니저가 씬에 무한대로 있는 것을 피하기 위해 간단하게 사용)
    }

    // 자주 사용하는 사운드 클립의 정보를 담은 맵에 클립 (재)등록
    public bool AddClip( string Sound )
    {
        // An already registered key returns true without loading the clip again.
        if( _mapSoundClip.ContainsKey( Sound ) )
        {
            return true;
        }

        SoundClip targetSound   = new SoundClip();
        targetSound._Clip = Resources.Load( Sound ) as AudioClip;
        targetSound._startTime = Time.time;
        _mapSoundClip.Add( Sound, targetSound );    // _mapSoundClip은 자주 이용하는 클립에 대해서 필요한 정보들만 담아놓는다.

        return true;
    }

    // 배경음악 재생 함수
    public void PlayBGM( string Sound, bool bReplay )
    {
        // While muted a BGM request is dropped, not queued.
        if ( _IsMute )
        {
            return;
        }

        // Requesting the current track again does not restart or reset it.
        if ( Sound == _CurrBGM )
        {
            return; // 중복호출 방지
        }

        // 음악 사운드의 경우 딜레이 계산을 위해 AudioSource를 통해 직접 관리한다 (호출된 쓰레드를 제외한 다른 쓰레드에선 해당 사운드의 실행여부에 의존하지 않기 때문)
        if (string.Empty.Equals(Sound) || !string.Empty.Equals(_CurrBGM))
        {
            if (_CamAudio.isPlaying)    // BGM 변경 시 볼륨 페이드 인/아웃 처리
            {
                // A playing track fades out first. A silent source is stopped at once.
                _BGMStopCompleteTime = s_BGM_STOP_DELAY + Time.realtimeSinceStartup;
            }
            else _CamAudio.Stop();
        }

        // _CurrBGM, _IsLoopBGM and a zero _PlayCnt together tell Update to start this track. An
        // empty name keeps it from starting anything.
        _CurrBGM = Sound;
        _IsLoopBGM = bReplay;
        _PlayCnt = 0;
    }

    public void AllStopSound()
    {
        StopBGM();
        // Each player fades and then destroys itself. The map is cleared here, so those players no
        // longer count as playing.
        foreach (var item in _mapPlayingList.Values)
        {
            item.SetStop();
        }
        _mapPlayingList.Clear();
    }

    public void StopBGM()
    {
        // Stopping goes through PlayBGM, so it gets the fade and the mute early-out.
        PlayBGM(string.Empty, false);
    }

    // 사운드 파일의 재생시간(총 플레이 타임)을 가져옴
    public float GetSoundTotalLength( string _Sound )
    {
        float total = 0.0f;
        SoundClip targetClip = null;
        // An unregistered name gives a length of 0.
        if( _mapSoundClip.TryGetValue( _Sound, out targetClip ) )
        {
            total = targetClip._Clip.length;
        }

        return total;
    }

    // 매개변수로 받아온 사운드 파일이 현재 플레이 중인지
    public bool IsPlaying( string Sound )
    {
        // Keys are the object names returned by PlayEffect (clip path plus index), not clip paths.
        return _mapPlayingList.ContainsKey( Sound );
    }

    // 사운드 설정이 켜져 있을 때만 효과음 재생
    public string PlayEffect( Vector3 Pos, string Sound )
    {
        if (GameDataManager.Instance.IsSound)
        {
            return PlayEffect(Pos, Sound, false);
        }
        return string.Empty;
    }

    // 일시정지 or 재개
    public void SoundResume(bool resume = false)
    {
        // false plays and true pauses, which is the reverse of what the parameter name suggests.
        if (resume == false)
        {
            _CamAudio.Play();
        }
        else
        {
            _CamAudio.Pause();
        }
    }

    // 효과음(일반적인 단타 사운드 호출말고는 별 사용용도 없음) 3d 환경에서의 재생 함수
    public string PlayEffect( Vector3 Pos, string Sound, bool bLoop )
    {
        if( _IsMute )
        {
            return string.Empty;
        }

        if( null == Sound || string.Empty == Sound )
        {
            return string.Empty;
        }

        SoundClip targetClip = null;
        // Only clips added through AddClip can play. Others return an empty name.
        if( false == _mapSoundClip.TryGetValue( Sound, out targetClip ) )
        {
            return string.Empty;
        }

        // 최근 사용목차에 있는 사운드를 사용할 경우 갱신 처리
        targetClip._startTime = Time.time + s_SOUND_EFFECT_DELAY;

        // 사운드 실행 주체인 새로운 오브젝트 생성
        GameObject targetObj = new GameObject( Sound + _Idx.ToString() );
        // The growing index keeps object names unique, so the Add into _mapPlayingList does not
        // collide on repeated calls.
        _Idx++;

        // 프리팹 생성 후 초기화
        SoundPlayer    sPlayer = targetObj.AddComponent<SoundPlayer>();
        sPlayer._TargetClip = targetClip._Clip;
        // Both fields must be set now because SoundPlayer.Start reads them later, when it builds
        // its AudioSource.
        sPlayer._bLoop = bLoop;

        // 세부 조정용 정보 저장
        _mapPlayingList.Add( targetObj.name, sPlayer );
        sPlayer.transform.position = Pos;

        return targetObj.name;
    }

    // 지정된 사운드 실행 중단
    public void StopSound( string StopSoundName )
    {
        if( null == StopSoundName || string.Empty == StopSoundName )
        {
            return;
        }

        SoundPlayer targetClip;
        if( _mapPlayingList.TryGetValue( StopSoundName, out targetClip ) )
        {
            targetClip.SetStop();
        }

        // Removal runs even for unknown names. The player also removes itself once its audio
        // stops.
        _mapPlayingList.Remove( StopSoundName );
    }

    // BGM 음소거 처리
    public void SetMute( bool IsMute ) 
    {
        _IsMute = IsMute;

        // Muting stops all effects, silences BGM and cancels a running fade, so Update does not
        // raise the volume again.
        if( _IsMute )
        {
            // 재생 중인 모든 사운드에 대한 음소거 실행
            foreach( KeyValuePair<string, SoundPlayer> source in _mapPlayingList )
            {
                source.Value.SetStop();
            }

            _mapPlayingList.Clear();
            _CamAudio.volume = 0.0f;
            _BGMStopCompleteTime = 0.0f;
        }
        else
        {
            // 음소거 해제 후 사운드 재생하는 방식으로 사운드 밀림 발생 방지
            _CamAudio.volume = 1.0f;
        }
    }
}
