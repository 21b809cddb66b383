// Stand-in for CodeStage Anti-Cheat Toolkit's namespace CodeStage.AntiCheat.ObscuredTypes. The
// code imports it but uses none of its obscured types, so it stays empty.
namespace CodeStage.AntiCheat.ObscuredTypes
{
}
