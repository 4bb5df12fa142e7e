/// <summary>
/// A BuildingOnTerraController plus a public buildIt flag; only the base prefab gets it.
/// </summary>
public class BuildingModelController : BuildingOnTerraController
{
    public bool buildIt;
}
