/// <summary>
/// Region codes; au holds 5 and none holds 4, out of declaration order.
/// </summary>
public enum CloudRegionCode
{
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    au = 5,
    none = 4
}
