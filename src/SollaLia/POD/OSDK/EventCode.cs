/*
 * Event codes take implicit values, AppBoot = 0 through Heart = 17, so inserting a member
 * renumbers every later one.
 */
namespace SollaLia.POD.OSDK
{
    public enum EventCode
    {
        AppBoot,
        Reg,
        GameCreateChar,
        TutorialStart,
        TutorialEnd,
        LevelUp,
        QuestStart,
        QuestEnd,
        GamePlayStart,
        GamePlayEnd,
        Achievement,
        ReCharge,
        ShopItem,
        ShopItem1,
        ShopItem2,
        ShopItem3,
        ShopItem4,
        Heart,
    }
}
