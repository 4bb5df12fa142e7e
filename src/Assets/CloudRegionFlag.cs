/*
 * Region bit flags, one bit each, so several regions combine into one value.
 */
using System;

[Flags]
public enum CloudRegionFlag
{
    eu = 1,
    us = 2,
    asia = 4,
    jp = 8,
    au = 0x10
}
