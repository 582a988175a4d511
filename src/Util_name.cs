/*
 * Holds the game's dialog, label and sharing text in Korean, English and Japanese, plus an enum
 * naming each entry. Each of the three arrays has 48 strings, the same count as the Type values
 * from QUIT (0) to FB_DESCRIPTION (47), so a Type cast to int can index any of the three arrays.
 * For example, (int)Type.NETWORK_NOT_CONNECT is 19, which gives "Connection Error." in txtRscEN.
 * Nothing here chooses a language or performs the lookup.
 */
using UnityEngine;

public class defText
{
    /// <summary>
    /// Korean table. Some entries are sentence fragments with no number of their own: index 25 ends
    /// with "현금" and index 26 begins with "원이", so a count and a price belong between or before
    /// them. Index 22 begins with "초" and carries no seconds value.
    /// </summary>
    public static string[] txtRscKO = { 
        "게임을 종료하시겠습니까?", "마나스톤", "씨앗", "개", "랭킹데이터 받는 중...",  "순위없음", "님의 승리입니다.", "님의 패배입니다.", 
        "ID 입력", "ID 영어와 숫자만 가능 (최대 8)", "사진이 등록 되지 않았습니다. \n     사진을 등록해 주세요.", "      아이디가 입력 되지 않았습니다. \n(한글 아이디는 사용하실 수 없습니다.)\n\n          아이디를 등록해 주세요.",
        "선택한 메뉴를 실행하기 위한\n   스페이드가 부족합니다.\n스페이드를 충전하시겠습니까?","대전 상대를 찾고 있습니다.","선택한 메뉴를 실행하기 위한\n   스페이드가 부족합니다.","님의 응답을 \n기다리는 중입니다.","님께서 재대결을 요청\n했습니다. 수락하시겠습니까?\n\n",
        "상대가 방에서 나갔습니다.","상대의 기권패로 처리됩니다.","네트웍에 연결할 수 없습니다.","상대방의 응답을 기다리는 중입니다...","싱글 스테이지 1을 완료하기 전에는\n  네트워크 대전이 불가능합니다.",
        "초 이내에 응답이 없을 경우 \n     자동으로 거절됩니다.)","게임 초기화 시 보유하던 \n아이템과 대전기록 등\n모든 정보가 초기화됩니다. \n정말 초기화하시겠습니까?","      스페이드가 부족하여 \n   게임을 다시할수 없습니다.\n\n상점에서 스페이드를 충전하세요.","개를 충전하시겠습니까?\n    현금","원이 결제됩니다.",
        "스페이드","정보 변경에 스페이드\n  10개가 소모됩니다. \n  진행하시겠습니까?","모두 동의하지 않으셨습니다.","남은 시간: ","일","시간","분","\n매주 월요일 오전4시 다이아 정보가\n초기화됩니다.초기화 시 소지중인\n다이아몬드는 모두 삭제되며,\n플레이어의 레벨×10개의\n다이아가 주어집니다.","스페이드가 ","개 늘었습니다.", "페이스북에\n로그인 중입니다.", "페이스북에\n로그인 실패하였습니다.", "페이스북 데이터를\n로드하지 못하였습니다.", "페이스북 로그인 없이 게임을 시작합니다.",
        "보상으로 스페이드 5개를 받았습니다.", "솔리테어 퀵핸드",
  "님이 솔리테어 퀵핸드에서","님이 솔리테어 퀵핸드에서", "스테이지를 클리어 하였습니다!", "레벨이 되었습니다!", "세월아 네월아 생각만 하는 카드게임은 이제 그만!! 빨라야 이기는 네트워크 카드게임, 솔리테어 퀵핸드!" };
    /// <summary>
    /// English table. Indexes 29, 30 and 40 are string.Empty and index 27 is a single space, so
    /// displaying them yields blank text. Korean has real text at all four of these positions.
    /// Unlike the Korean entry, index 22 writes the seconds value (5) into the text itself.
    /// </summary>
    public static string[] txtRscEN = {
        "Do you want to quit?" , "ElroRo", "Seed", "ea", "Receiving rank data...", "No Rank", "'s victory.", "'s defeat.",
        "Touch ID Input", "ID English, numbers only(MAX 8)", "Photo not registered. \n pictures, please register.", "ID not registered.\nID, please register first.",
        "To execute the selected menu\nSpade is low.\nDo you want to charge a spade?","Finding opponent for Match","To execute the selected menu\nSpade is low.","Waiting for the response.",
         " requested a rematch\n              Will you accept?\n\n","Opponent was out of the room.","Opponent was treated to give up.","Connection Error.","Waiting for the response...","You can't play the Network before\nyou clear the stage 1 of Single.",
         "If you don't response within 5 sec,\n it will be automatically rejected.)","Do you really want to\n initialize your game?\nAll data will be deleted,\n even your purchases.","You have not enough Spade.\nYou can buy more\nSpade at the shop.","Will you recharge ","\n    You will pay $"," ",
        "Information change needs 10 Spade.\n   Would you want to chage?",string.Empty,string.Empty,"Days left","Hours left","Minutes left","\nChips will be reset every monday\n4o'clock(Korea standard time,\nGMT+9). Then player's Chips are\nall deleted,and get the Chips of\nsame number of Level×10.","You've got","Spade bonus.","Connecting to server...","Facebook Login Failed.","Facebook data load failure.",string.Empty, "You got the 5 Spade as a reward.",
        "Solitaire Quick hand",
        "Clear the","Level up to", "stage in Solitaire Quick hand!", "in Solitaire Quick hand!", "Have you ever played a puzzle game? Did you just play a game where you touch the pieces? Now, let’s drag the pieces to connect!"};
    /// <summary>
    /// Japanese table. It keeps the Korean line breaks in its multi-line dialogs, but like English
    /// it has string.Empty at 29, 30 and 40. Index 26 also carries an exchange-rate note after the
    /// payment phrase.
    /// </summary>
    public static string[] txtRscJA = { 
        "ゲームを終了しますか？", "マナストーン", "種", "個", "ランキングデータローディング中",  "順位無し", "様の勝利です。", "様の敗北です。", 
        "ID入力 " , "ID英語と数字だけ可能（最大8字）", "写真が登録できませんでした。 \n 写真を登録してください。", "IDが入力できませんでした。 \n(日本語IDは使用できません。)\n IDを登録してください。",
        "選択したメニューを実行するための\n   スペードが足りません。\nスペードをチャージしますか？","対戦相手を探しています。","選択したメニューを実行するための\n   スペードが足りません。","様の応答を\n 待っています。","様が再対決要請を\nしました。 受諾しますか？\n\n",
        "相手が部屋を出ました。","相手の棄権敗になります。","ネットワークに繋がれません。"," 相手の応答を待っています。","シングルステージ１を完了する前には\n  ネットワーク対戦は利用できません。",
        "5秒以内に応答がない場合 \n 自動で拒絶になります。)","ゲームをリセットすると保有して\n   いたアイテムと対戦記録など\nのすべての情報が初期化されます。\n      本当にリセットしますか？","スペードが足りないため\nゲームを始めません。\n商店でスペードを充電してください。","個を充電しますか？\n 略現金 " ,"円決済されます。\n（ 換率によって変動されます )",
        "スペード","情報変更にはスペード\n10個が消耗されます。\n進行しますか？",string.Empty,string.Empty,"日後","時後","分後","\n毎週月曜日午前4時にチップﾞかﾞ\nリセットされます.ランキンクﾞ\nリセットの時、所持中のチップﾞは\n全て消去され、フﾟレイヤーのレヘﾞル\n×10のチップﾞかﾞ支給されます。","スペードが ","個増えました", "Facebook　ログイン中...", "Facebook　ログイン失敗", "Facebookデータロード失敗", string.Empty, "報酬としてスペードが5個増えました",
        "ソリティア クイックハンド",
        "ソリティア・クイックハンドで", "ソリティア・クイックハンドで", "ステージをクリアしました！", "レベルになりました！", "地味に考えだけをするカードゲームはやめて!!手が早くないと勝てないネットワークカードゲーム、ソリティア・クイックハンド!" };

    /// <summary>
    /// The order of these values fixes each entry's array position, so inserting or reordering a
    /// value shifts every later lookup unless all three arrays change in step.
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// NONE has no slot in the arrays; using -1 as an array index throws
        /// IndexOutOfRangeException.
        /// </summary>
        NONE = -1,
        QUIT,
        COIN,
        SEED,
        EA,
        RECEIVE_RANK,
        NORANK,
        WIN,
        LOSS,
        ID_INPUT,
        ID_CAN_INPUT,
        PICTURE_SELECT_ERROR,
        ID_NOT_INPUT_ERROR,
        SPADE_NOT_IN_SHOP,
        DLG_MATCH,
        SPADE_NOT_IN,
        REMATCH_WAITING,
        REMATCH_RECEIVE,
        OTHER_DISCONNECT,
        OTHER_DISCONNECT_LOSE,
        NETWORK_NOT_CONNECT,
        GAME_WATING,
        NETWORK_GAME_LIMIT,
        REMATCH_RECEIVE_COUNT,
        DATA_INITIAL,
        GAMEIN_SPADE_NOT,
        INAPP_PURCHASE,
        INAPP_PURCHASE1,
        INAPP_PURCHASE2,
        ID_CHANGE_INFO,
        INFO_AGREE,
        INFO_RANK_KOREA_TEXT,
        INFO_RANK_REMIND_DAY,
        INFO_RANK_REMIND_HOUR,
        INFO_RANK_REMIND_MINUTE,
        INFO_RANK_INFOMATION,
        INFO_TAP_COININFO1,
        INFO_TAP_COININFO2,
        FB_LOGIN,
        FB_LOGIN_FAILED,
        FB_NODATA,
        FB_WITHOUT,
        FB_REWARD,
        FB_APPNAME,
        /// <summary>
        /// The four caption values are fragments. In English, 43 "Clear the" and 45 "stage in
        /// Solitaire Quick hand!" leave a stage number to sit between them. In Korean, 43 begins
        /// with "님이", so a player name goes before it.
        /// </summary>
        FB_CAPTION_FIRST_STAGE,
        FB_CAPTION_FIRST_LEVEL,
        FB_CAPTION_LAST_STAGE,
        FB_CAPTION_LAST_LEVEL,
        FB_DESCRIPTION,
        
    }
}

/// <summary>
/// Declares no members; all the strings and the index enum live in defText above.
/// </summary>
internal class UtilName
{
}
