/// <summary>
/// Sound-effect clips: each name is the clip that Game.PlayAudio loads from Resources "Audio/" + name.
/// </summary>
public enum AudioName
{
    /// <summary>
    /// No member has an explicit value, so each takes its place in the list, counting from 0: Arrow
    /// is 0, Back is 1 and Back_External is 2. Adding or removing a member shifts the number of
    /// every member after it, which matters wherever an AudioName is stored or compared as an int.
    /// </summary>
    Arrow, Back, Back_External, BackButton, Bartender_ScaleBreak, big_double, big_single, big_triple,
    Bluetooth_Back, Bluetooth_OK, Bluetooth_SW, Boxing_HitBull, Boxing_HitDBull, Boxing_HitDouble,
    Boxing_HitSingle, Boxing_HitTriple, Boxing_LoseOne, Boxing_Treatment, BtnClick, Bull, BustedS01, Cancel,
    CANCEL, Click1x, Click2x, Click3x, ClickError, ClickOK, Common_01, Common_02, Common_BTN_Click,
    Common_BTN_Close, Common_Cursor_Moving, Confirm, Correct, cri_tansuo, CricketOverKill, CursorMove,
    CursorNext, DartHitS01, DoubleHitS01, Down, Effect4, Effect5, exitGame, Fever, FY_VO_ERROR, GameStartS02,
    GTWait, Hit_Agent_Itself, Hit_X1, Hit_X2, Hit_X3, initenter, KeyOK, LEFT, LuckyDrawChange, LuckyDrawStart,
    MAIN_MENU_BACK, MAIN_MENU_DOWN, MAIN_MENU_LEFT, MAIN_MENU_OK, MAIN_MENU_RIGHT, MAIN_MENU_UP,
    Menu_Audio_button, Menu_Back, MenuBackS02, MenuChoose, MenuClickS01, MenuClickS02, Message1, Message2,
    Message3, Miss, Missing, Move, MoveDown, mutiple_plus, Next, NoSales, OFF, ON, OpenSetting, OptionChange,
    p777_0_slot_machine, p777_1_slot_machine, p777_2_slot_machine, p777_3_slot_machine, PageOpen, PlayerWin,
    Return, RIGHT, RightRow, RigthLeft, RobotComeInEf, RobotStart, SE_BULLseye, SE_BYE, SE_Double, SE_Hit,
    /// <summary>
    /// Select, SELECT and select are three separate members with their own numbers, because C#
    /// names are case-sensitive, and ToString gives each one's exact spelling; the same holds for
    /// Cancel and CANCEL.
    /// </summary>
    SE_MISS, SE_Triple, Select, SELECT, select, selectGame, SH_Message2, SH_shortClick, SingleHitS01, socre_2,
    SysSE_022, System_Arrow, System_Arrow_Down, System_Cancel, System_panel_close, Track_023, TripleHitS01,
    UI_Cancle, UI_Enter, UI_Move, UI_Scroll, UI_Select, unlockStamp1, Up, WinS02, Wrong
}
