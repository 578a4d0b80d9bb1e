using UnityEngine;

public class NidhoggBoss : Boss
{
    public static VoidEvent NidhoggTopAttack = new VoidEvent();
    public static VoidEvent NidhoggMiddleAttack = new VoidEvent();
    public static VoidEvent NidhoggBottomAttack = new VoidEvent();
}
