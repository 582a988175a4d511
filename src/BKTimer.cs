using System;

/// <summary>
/// Millisecond stopwatch that can pause and turns elapsed time into frame numbers of interval ms
/// each.
/// </summary>
public class BKTimer {
  private long initTime;
  public int haltTime;
  public int interval;
  private bool halt = false;

  int lastCheckFrame = 0;

  public BKTimer(int i = 0) {
    initTime = getTick();
    // An interval of zero or less becomes 1, because getFrame and getLeft divide by it.
    if (i <= 0) i = 1;
    interval = i;
  }

  public void resetTimer(int i = 0) {
    initTime = getTick();
    if (i <= 0) {
    	i = 1;
    }
    interval = i;
	lastCheckFrame = 0;
	halt = false;
  }

	//타이머 동작 일시정지
	public void Pause () {

		if (!halt) {
			// Elapsed time is frozen here; getInterval returns it unchanged while paused.
			haltTime = (int)(getTick () - initTime);
			halt = true;
		}

	}	

	//타이머 동작 재개
	public void Unpause () {

		if (halt) {
			halt = false;
			// Moves the start forward by the paused span so paused time is not counted, e.g. 800
			// ms elapsed at pause gives a start 800 ms before resume.
			initTime = getTick () - haltTime;
		}

	}

	// 타이머 값 반환
	public int GetTime (){
	
		if (halt)
			return haltTime;
		else
			return (int)(getTick () - initTime);

	}

    //타이머 값 초기화
    public void Reset() {
		initTime = getTick ();
		halt = false;
		lastCheckFrame = 0;
	}

			// 타이머 프레임 반환
  public int getFrame() {
    // Whole frames elapsed, e.g. 1050 ms at a 100 ms interval gives frame 10.
    return getInterval() / interval;
  }

	// 자바의 currentTimeMillis 함수와 유사 단위 ms
	public static long getTick() {
		//틱 값 가져 오기
		return System.DateTime.Now.Ticks/10000 ;
	}

  // frame을 임의로 설정
  public	 void setFrame(int f) {
    if (f < 0) f = 0;
    // Backdates the start so the timer reads exactly f frames, e.g. f = 3 at 100 ms gives 300 ms
    // elapsed.
    initTime = getTick() - interval * f;
  }

  // 딜레이 설정
  public void setDelay(int d) {
    // Runs before interval is replaced, so the start is computed from the old interval.
    initTime = getTick() - getInterval() * d / interval;  

    if (d <= 0) d = 1;
    interval = d;
  }

  // 다음 프레임까지 남은 시간
  private int getLeft() {
    return interval - getInterval() % interval;
  }

  // 다음 프레임인지 체크
  public bool isNextFrame() {
    int nowFrame = getFrame();
    // Returns true once per new frame; skipped frames still give only one true.
    if (nowFrame > lastCheckFrame) {
      lastCheckFrame = nowFrame;
      return true;
    }
    return false;
  }

  // 타이머 경과 시간 반환
  public int getInterval() {
    if (halt) return haltTime; //very Important!!
    
    return (int)(getTick() - initTime);
  }

  // 최소-최대값 지정과 지연을 설정해서 값 반환(게임에 그럼직한 허접 Thread.sleep 대위..)
  public static int getFrame(int min, int max, int delay) {
    return getFrame(min, max, delay, null);
  }
  // 최소-최대값 지정과 지연을 설정해서 값 반환(Thread.sleep 대위..)
  public static int getFrame(int min, int max, int delay, BKTimer timer) {
    // Without a timer the wall clock is used, so the value cycles through min..max every delay ms,
    // e.g. 0..3 at 100 ms steps.
    if (timer == null)
      return (int)(getTick() / delay % (max-min+1) + min);
    else
      return timer.getInterval() / delay % (max-min+1) + min;
  }
  // 최소-최대값 지정과 지연을 설정해서 중간 값 반환(Thread.sleep 대위..)
  public static int getFrameLoop(int min, int max, int delay) {
    return getFrameLoop(min, max, delay, null);
  }
  // 최소-최대값 지정과 지연을 설정해서 중간 값 반환(Thread.sleep 대위..)
  public static int getFrameLoop(int min, int max, int delay, BKTimer timer) {
    if (timer == null)
      min = (int)(getTick() / delay % ((max-min)*2) + min);
    else
      min = timer.getInterval() / delay % ((max-min)*2) + min;

    // Folds the 2*(max-min) cycle back down, e.g. min 0 max 3 gives 0,1,2,3,2,1 and repeats.
    if (min > max)
      return max-min+max;
    else
      return min;
  }

	// 타이머 간격 반환
	public int getDelay() {
		return interval;
	}

	// 현재 타이머를 복사해서 반환
	public BKTimer getTimer() {
		// Copies all state, including the pause and last checked frame, so the copy runs on alone.
		BKTimer stopWatch = new BKTimer(interval);
		stopWatch.initTime = initTime;
		stopWatch.haltTime = haltTime;
		stopWatch.halt = halt;
		stopWatch.lastCheckFrame = this.lastCheckFrame;

		return stopWatch;
	}

	// 일시정지되었는가..
	public bool IsPaused() {
		return halt;
	}
}
