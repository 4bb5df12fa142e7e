/// <summary>
/// Adds nothing to BuildingOnTerraController; only the boat prefab gets it.
/// </summary>
public class BuildingForWater : BuildingOnTerraController
{
}
