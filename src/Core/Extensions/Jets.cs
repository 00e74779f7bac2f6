public enum Jets
{
    MIG_21,
    F_4,
    MIG_29,
    F_16,
    MIG_31BM,
    F_22,
    SU_35,
    SU_47,
    T_50_PAKFA
}
