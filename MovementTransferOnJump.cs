/*
 * Serializable enum with four options; None comes first, so it is the default.
 */
using System;

[Serializable]
public enum MovementTransferOnJump
{
    None,
    InitTransfer,
    PermaTransfer,
    PermaLocked
}
