namespace Com.Game.Cmd
{
    /// <summary>
    /// Ids of the attribute kinds in XmlNumericBaseCell: flat values, then percentages.
    /// </summary>
    public enum AttributeType
    {
        Health = 1,
        Attack,
        PhyDef,
        MagDef,
        HealthPercent,
        AttackPercent,
        PhyDefPercent,
        MagDefPercent,
    }
}
