// Stand-in for LitJson (the game only names the namespace).
namespace LitJson
{
}
