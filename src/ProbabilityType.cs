namespace BATTLE
{
    /// <summary>
    /// 商店抽取的概率区间 (scope_min, scope_max]
    /// </summary>
    [System.Serializable]
    public struct ProbabilityType
    {
        public int id;
        public int scope_min;
        public int scope_max;
    }
}
