// Stand-in for the SFSLitJson namespace of the SmartFoxServer client: InfoPanel's
// `using SFSLitJson;` reaches the LitJson package (NuGet) through these aliases.
global using JsonData = LitJson.JsonData;
global using JsonMapper = LitJson.JsonMapper;

namespace SFSLitJson
{
}
