/*
 * Same leader card thumbnail binding, adding nothing to NguiLeaderCardRootBinding.
 */
using UnityEngine;
using DeviceKit;
using GameDataEditor.TextData;

public class NguiLeaderCardLightRootBinding : NguiLeaderCardRootBinding
{
}
