/*
 * Shows the end-of-game result popup: win or lose art, a line naming the player or the opponent,
 * and, in network games, a level gauge that compares progress before and after this game. prepare
 * counts network wins and grants level-up rewards, consumes the stage-clear flag for other games,
 * and picks a button layout from Facebook login, network, disconnect, level-up and stage-clear
 * state. onPaint plays each pending particle effect once, draws the popup and forwards any button
 * ID to MainApp's nScene. When a parent control is given, buttons are attached to that parent
 * through _addChild instead of to this scene.
 */
using UnityEngine;

public class CtrlResult : CtrlScene {
	/// <summary>
	/// When non-null, each button this class creates is attached to this control through _addChild
	/// rather than added as a child here.
	/// </summary>
	private Ctrl pCtrlParent = null;
	
	public Image2D popup_bg, popup_title, popup_result, popup_result_bar;
	
	public Image2D img_level_gage_box;
	public Image2D img_level_prev_gage;
	public Image2D img_level_now_gage;

	/// <summary>
	/// m_bWin picks the win or lose art and sound, m_bNetwork enables win counting and the level
	/// gauge, and m_bDisconnect switches to the opponent-disconnected text and its own button
	/// layouts.
	/// </summary>
	private bool m_bWin = false;
	private bool m_bNetwork = false;
	private bool m_bDisconnect = false;

	private EffectParticle WinEff;
	public bool bWinAni = false;

	private EffectParticle LevelUpEff;
	public bool bLevelUpAni = false;

	private EffectParticle StageClearEff;
	public bool bStageClearAni = false;
	
	/// <summary>
	/// Gauge fill percentages used by onPaint's clipping, where 100 is full: progress before this
	/// game, and progress after it.
	/// </summary>
	private int nPrevLevelGage;
	private int nAddLevelGage;
	
	/// <summary>
	/// Raises the result bar and ID text by this many pixels; both network layouts set it to 10.
	/// </summary>
	int nAddYpos = 0;
	
	MSFont LevelFont = null;
	MSFont IDFont = null;
	
	public CtrlResult() {
		IDFont = null;
		LevelFont = null;
	}
	
	public CtrlResult(bool bWin, bool bNetwork = false, bool bDisconnect = false) {
		IDFont = null;
		LevelFont = null;
		m_bWin = bWin;
		m_bNetwork = bNetwork;
		m_bDisconnect = bDisconnect;
	}
	
	public CtrlResult(Ctrl ctrlParent, bool bWin) {
		IDFont = null;
		LevelFont = null;
		pCtrlParent = ctrlParent;
		m_bWin = bWin;
	}
	
	/// <summary>
	/// Grants the same reward as a network level-up: records purchase 5, adds def.protectData(5) to
	/// nCloverCount2 and saves the configuration, but does not call saveGameData.
	/// </summary>
	private void refillSeed() {
		MainApp.getInstance.UpdatePurchased(5);
		MainApp.getInstance.nCloverCount2 	+= def.protectData(5);
		MainApp.getInstance.saveConfiguration();
	}
	
	/// <summary>
	/// Level-up layout for a network game with Facebook logged in; besides the buttons, it loads
	/// the gauge images and level font that onPaint draws whenever m_bNetwork is set.
	/// </summary>
	public void Networklevelupprepare() {
		nAddYpos = 10;
		
		if (m_bDisconnect) {
			// Disconnected: main at cx - 230 and share at cx + 20, both on row cy + 80.
			CtrlButton button1 = new CtrlButton(GameManager.cx - (230), GameManager.cy + 80, new Image2D(4, "main_button", true));
			button1.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
			button1.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button1);
			} else {
				_addChild(button1, pCtrlParent );
			}
			
			CtrlButton button2 = new CtrlButton(GameManager.cx - (230) + 250, GameManager.cy + 80, new Image2D(4, "facebook_share", true));
			button2.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_SHARE_RESULT));
			button2.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button2);
			} else {
				_addChild(button2, pCtrlParent );
			}
		} else {
			// Connected: three buttons at cx - 260 (main), cx - 92 (share, -260 + 168) and cx + 80
			// (rematch, -260 + 340).
			CtrlButton button3 = new CtrlButton(GameManager.cx - (260), GameManager.cy + 80, new Image2D(4, "main_button_2", true));
			button3.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
			button3.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button3);
			} else {
				_addChild(button3, pCtrlParent );
			}
			
			CtrlButton button = new CtrlButton(GameManager.cx - (260) + 170 + 170, GameManager.cy + 80, new Image2D(4, "botton_rematch_2", true));
			button.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_NEXTGAME));
			button.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button);
			} else {
				_addChild(button, pCtrlParent );
			}
			CtrlButton button2 = new CtrlButton(GameManager.cx - (260) + 168, GameManager.cy + 80, new Image2D(4, "facebook_share_2", true));
			button2.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_SHARE_RESULT));
			button2.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button2);
			} else {
				_addChild(button2, pCtrlParent );
			}
		}
		
		// At level 9999 or above both gauges show full; prepare computes the gauges before calling
		// this, so these values override them.
		if (MainApp.getInstance.getMyLevel() >= 9999) {
			nPrevLevelGage = 100;
			nAddLevelGage = 100;
		}
		
		if (LevelFont == null) {
			LevelFont = new MSFont(string.Empty);
			LevelFont.setScale(new Vector2(1.3f, 1.3f));
			LevelFont.setColor(0xFFFFFFFF);
		}
		
		// Gauge images are created anew on each call, and release destroys them.
		img_level_gage_box   = new Image2D(4, "gage_box", true);
		img_level_prev_gage  = new Image2D(4, "prev_gage", true);
		img_level_now_gage   = new Image2D(4, "now_gage", true);
		
		img_level_gage_box.setZ(1f);
		img_level_prev_gage.setZ(1f);
		img_level_now_gage.setZ(1f);
	}
	
	/// <summary>
	/// Network layout with no share button; like Networklevelupprepare, it also creates the gauge
	/// images and the level font.
	/// </summary>
	public void Networkprepare() {
		nAddYpos = 10;
		
		if (m_bDisconnect) {
			// A single main button at cx - 105.
			CtrlButton button1 = new CtrlButton(GameManager.cx - (230 - 125), GameManager.cy + 80, new Image2D(4, "main_button", true));
			button1.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
			button1.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button1);
			} else {
				_addChild(button1, pCtrlParent );
			} 
		} else {
			// Rematch at cx + 20 and main at cx - 230.
			CtrlButton button = new CtrlButton(GameManager.cx - (230) + 250, GameManager.cy + 80, new Image2D(4, "botton_rematch", true));
			button.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_NEXTGAME));
			button.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button);
			} else {
				_addChild(button, pCtrlParent );
			}
			
			CtrlButton button2 = new CtrlButton(GameManager.cx - (230), GameManager.cy + 80, new Image2D(4, "main_button", true));
			button2.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
			button2.setZ(1);
			if (pCtrlParent == null) {
				this.addChild(button2);
			} else {
				_addChild(button2, pCtrlParent );
			}
		}
		
		if (MainApp.getInstance.getMyLevel() >= 9999) {
			nPrevLevelGage = 100;
			nAddLevelGage = 100;
		}
		
		if (LevelFont == null) {
			LevelFont = new MSFont(string.Empty);
			LevelFont.setScale(new Vector2(1.3f, 1.3f));
			LevelFont.setColor(0xFFFFFFFF);
		}
		
		img_level_gage_box   = new Image2D(4, "gage_box", true);
		img_level_prev_gage  = new Image2D(4, "prev_gage", true);
		img_level_now_gage   = new Image2D(4, "now_gage", true);
		
		img_level_gage_box.setZ(1f);
		img_level_prev_gage.setZ(1f);
		img_level_now_gage.setZ(1f);
	}
	
	public override void prepare() {
		
		setBounds(0, 0, GameManager.ASW, GameManager.ASH);

		// The Facebook wall and reward flags are cleared each time a result is shown.
		PacketSyncInfo.getInstance.setFacebookWall(false);
		PacketSyncInfo.getInstance.setFBReward(false);

		bStageClearAni = false;
		if (m_bNetwork) {
			bLevelUpAni = false;
			// The previous gauge is taken from the win count before this game is counted.
			nPrevLevelGage = MainApp.getInstance.getLevelGage(MainApp.getInstance.nWinCount, false);
			if (m_bWin == true) {

				// Level-up is tested against the count this win will produce, so the reward is
				// granted and saved before nWinCount is incremented.
				if (MainApp.getInstance.IsLevelUp(MainApp.getInstance.nWinCount + 1L)) {
					bLevelUpAni = true;
					MainApp.getInstance.UpdatePurchased(5);
					MainApp.getInstance.nCloverCount2 	+= def.protectData(5);
					MainApp.getInstance.saveConfiguration();
					MainApp.getInstance.saveGameData();
				}
		
				MainApp.getInstance.nWinCount++;
				
				if (PacketSyncInfo.getInstance.IsAiMode()) {
					MainApp.getInstance.UpdateAIGameResult();
				}
			}
			
			// The new gauge uses the count after this game; after a loss the count is unchanged,
			// so the two gauges differ only by the second getLevelGage argument.
			nAddLevelGage = MainApp.getInstance.getLevelGage(MainApp.getInstance.nWinCount, true);
		} else {
			// The stage-clear flag is read once and cleared in PacketSyncInfo, so a later result
			// screen does not replay the effect.
			if (PacketSyncInfo.getInstance.IsStageClearAni()) {
				bStageClearAni = true;
				PacketSyncInfo.getInstance.setStageClearAni(false);
			}
		}
		// Each network branch below calls Networkprepare or Networklevelupprepare, which create
		// the gauge images that onPaint draws when m_bNetwork is set.
		if (TStoreInAppManager.Instance.FB_IsLogin()) {
			if (m_bNetwork) {
				if (bLevelUpAni) {
					Networklevelupprepare();
				} else {
					Networkprepare();
				}
			} else {
				// A stage clear adds a share button at cx + 20 beside main at cx - 230; otherwise
				// main stands alone at cx - 105.
				if (bStageClearAni) {
					CtrlButton button2 = new CtrlButton(GameManager.cx - (230) + 250, GameManager.cy + 80, new Image2D(4, "facebook_share", true));
					button2.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_SHARE_RESULT));
					button2.setZ(1);
					if (pCtrlParent == null) {
						this.addChild(button2);
					} else {
						_addChild(button2, pCtrlParent );
					}

					CtrlButton button1 = new CtrlButton(GameManager.cx - (230), GameManager.cy + 80, new Image2D(4, "main_button", true));
					button1.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
					button1.setZ(1);
					if (pCtrlParent == null) {
						this.addChild(button1);
					} else {
						_addChild(button1, pCtrlParent );
					}
				} else {
					CtrlButton button1 = new CtrlButton(GameManager.cx - (230 - 125), GameManager.cy + 80, new Image2D(4, "main_button", true));
					button1.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
					button1.setZ(1);
					if (pCtrlParent == null) {
						this.addChild(button1);
					} else {
						_addChild(button1, pCtrlParent );
					}
				}
			}
		} else {
			// Without a Facebook login no share button is offered, and a network level-up uses the
			// plain Networkprepare layout.
			if (m_bNetwork) {
				Networkprepare();
			} else {
				CtrlButton button1 = new CtrlButton(GameManager.cx - (230 - 125), GameManager.cy + 80, new Image2D(4, "main_button", true));
				button1.setNotify(new CtrlNotify(this, CtrlEvent.SCENE_PLAY));
				button1.setZ(1);
				if (pCtrlParent == null) {
					this.addChild(button1);
				} else {
					_addChild(button1, pCtrlParent );
				}
			}
		}

		Graphics2D.setZ(1);
		popup_bg				= new Image2D(4, "back", true);
		popup_title				= new Image2D(4, "result", true);
		popup_result_bar		= new Image2D(4, "result_type_bar", true);
		
		popup_bg.setZ(1f);
		popup_title.setZ(1f);
		popup_result_bar.setZ(1f);
		
		// Fonts are created only when absent; release destroys them and sets them to null.
		if (IDFont == null) {
			IDFont = new MSFont(string.Empty);
			IDFont.setScale(new Vector2(1.5f, 1.5f));
			IDFont.setColor(0xFFFFFFFF);
		}
		if (m_bWin == true) {
			popup_result	= new Image2D(4, "win", true);
			popup_result.setZ(1f);
			bWinAni			= true;
			// The win sound is skipped when a level-up or stage-clear effect is pending, because
			// onPaint plays SND_CLEAR when those start.
			if (bLevelUpAni == false && bStageClearAni == false)
				Ctrl.theSoundMgr.playFX(SoundManager.SND_WIN);
		} else {
			popup_result	= new Image2D(4, "lose", true);
			popup_result.setZ(1f);
			bWinAni			= false;
			Ctrl.theSoundMgr.playFX(SoundManager.SND_LOSE);
		}
	}
	
	/// <summary>
	/// Destroys each image, font and live effect, and clears the matching animation flag with each
	/// effect.
	/// </summary>
	public override void release () {
		this.removeAllChild();
		
		if (IDFont != null) {
			IDFont.destroy();
		}
		IDFont = null;
		
		if (LevelFont != null) {
			LevelFont.destroy();
		}
		LevelFont = null;
		
		if (popup_bg != null) {
			popup_bg.destroy();
			popup_bg = null;
		}
		
		if (popup_title != null) {
			popup_title.destroy();
			popup_title = null;
		}
		
		if (popup_result != null) {
			popup_result.destroy();
			popup_result = null;
		}
		
		if (popup_result_bar != null) {
			popup_result_bar.destroy();
			popup_result_bar = null;
		}
		
		if (img_level_gage_box != null) {
			img_level_gage_box.destroy();
			img_level_gage_box = null;
		}
		
		if (img_level_prev_gage != null) {
			img_level_prev_gage.destroy();
			img_level_prev_gage = null;
		}
		
		if (img_level_now_gage != null) {
			img_level_now_gage.destroy();
			img_level_now_gage = null;
		}

		if (WinEff != null) {
			bWinAni = false;
			WinEff.destroy();
			WinEff = null;
		}

		if (StageClearEff != null) {
			bStageClearAni = false;
			StageClearEff.destroy();
			StageClearEff = null;
		}

		if (LevelUpEff != null) {
			bLevelUpAni = false;
			LevelUpEff.destroy();
			LevelUpEff = null;
		}
	}
	
	public override void onPaint () {
		Graphics2D.setColor(0x80000000);
		Graphics2D.fillRect(0, 0, GameManager.ASW, GameManager.ASH);

		// Each effect follows the same cycle: it is created and played once when its flag is set
		// and no instance exists, then destroyed with its flag cleared once isPlay reports false,
		// so it plays once per prepare.
		if (bWinAni == true && WinEff == null) {
			WinEff = new EffectParticle("win");
			WinEff.play(false);
		}
		
		if (WinEff != null) {
			if (WinEff.isPlay() == false) {
				bWinAni = false;
				WinEff.destroy();
				WinEff = null;
			}
		}

		// Stage clear and level-up each play SND_CLEAR as their effect starts.
		if (bStageClearAni == true && StageClearEff == null) {
			Ctrl.theSoundMgr.playFX(SoundManager.SND_CLEAR);
			StageClearEff = new EffectParticle("stage_clear");
			StageClearEff.play(false);
		}
		
		if (StageClearEff != null) {
			if (StageClearEff.isPlay() == false) {
				bStageClearAni = false;
				StageClearEff.destroy();
				StageClearEff = null;
			}
		}
		
		if (bLevelUpAni == true && LevelUpEff == null) {
			Ctrl.theSoundMgr.playFX(SoundManager.SND_CLEAR);
			LevelUpEff = new EffectParticle("level_up");
			LevelUpEff.play(false);
		}
		
		if (LevelUpEff != null) {
			if (LevelUpEff.isPlay() == false) {
				bLevelUpAni = false;
				LevelUpEff.destroy();
				LevelUpEff = null;
			}
		}

		base.onPaint();
		// Each gauge is clipped to its percentage of the image width, so 40 on a 300 px image
		// draws 120 px; a gauge at 0 is skipped, and the new gauge is drawn after the previous
		// one.
		if (m_bNetwork) {
			if (nPrevLevelGage > 0) {
				img_level_prev_gage.draw(GameManager.cx - (180), GameManager.cy + 50).setClipping(0, 0, (int)(nPrevLevelGage * img_level_prev_gage.getWidth() / 100f), (int)img_level_prev_gage.getHeight());
			}

			if (nAddLevelGage > 0) {
				img_level_now_gage.draw(GameManager.cx - (180), GameManager.cy + 50).setClipping(0, 0, (int)(nAddLevelGage * img_level_now_gage.getWidth() / 100f), (int)img_level_now_gage.getHeight());
			}
			img_level_gage_box.draw(GameManager.cx - (180), GameManager.cy + 50);
		}

		popup_title.draw(GameManager.cx, GameManager.cy - (144), exPlane.Anchor.MidCenter);
		popup_result.draw(GameManager.cx, GameManager.cy - (60), exPlane.Anchor.MidCenter);
		popup_result_bar.draw(GameManager.cx, GameManager.cy + 20 - nAddYpos, exPlane.Anchor.MidCenter);
		popup_bg.draw(GameManager.cx, GameManager.cy, exPlane.Anchor.MidCenter);
		
		// A win by disconnect names the opponent; every other case names the player with the WIN
		// or LOSS text.
		if (m_bWin) {
			if (m_bDisconnect) {
				IDFont.drawString(StageInfo.getInstance.getOtherID() + def.getString(defText.Type.OTHER_DISCONNECT_LOSE), GameManager.cx, GameManager.cy + 20 - nAddYpos, exPlane.Anchor.MidCenter).setZ(0);
			} else {
				IDFont.drawString(StageInfo.getInstance.getMyID() + def.getString(defText.Type.WIN), GameManager.cx, GameManager.cy + 20 - nAddYpos, exPlane.Anchor.MidCenter).setZ(0);
			}
		} else {
			IDFont.drawString(StageInfo.getInstance.getMyID() + def.getString(defText.Type.LOSS), GameManager.cx, GameManager.cy + 20 - nAddYpos, exPlane.Anchor.MidCenter).setZ(0);
		}
		
		if (m_bNetwork && LevelFont != null) {
			// Right-anchored at cx - 186, just left of the gauge box drawn at cx - 180.
			LevelFont.drawString("Lv." + MainApp.getInstance.getMyLevel(), GameManager.cx - 186,  GameManager.cy + 60, exPlane.Anchor.MidRight).setZ(0);
		}

		procBtnNotification ();
	}

	/// <summary>
	/// SCENE_PLAY and the two volume IDs release the canvas before the scene change; every ID is
	/// then written to nScene and cleared.
	/// </summary>
	private void procBtnNotification() {
		if (nNotificationID < 0)
			return;

		if (nNotificationID == CtrlEvent.SCENE_PLAY || nNotificationID == CtrlEvent.BTN_SFX || nNotificationID == CtrlEvent.BTN_BGM) {
			Graphics2D.releaseCanvas();
			Debug.Log("nNotificationID = " + nNotificationID);
		}
		Debug.Log("CtrlResult nNotificationID = " + nNotificationID);
		MainApp.getInstance.nScene = nNotificationID;
		nNotificationID = -1;
	}
};
