using System.Collections.Generic;

/// <summary>
/// 一个副本中各关卡是否上锁，true为上锁
/// </summary>
[System.Serializable]
public class Gk_lock
{
    public List<bool> Gklock = new List<bool>();
}

/// <summary>
/// 一个关卡三个难度（普通、地狱、噩梦）是否通关
/// </summary>
[System.Serializable]
public class Gk_compler
{
    public bool[] compler = new bool[3];
}
