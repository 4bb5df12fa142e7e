/// <summary>
/// Adds nothing to BuildingOnTerraController; its colliders stay off until DisableComponent runs.
/// </summary>
public class BuildingForBaseController : BuildingOnTerraController
{
}
