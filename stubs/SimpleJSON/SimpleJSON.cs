// Stand-in for SimpleJSON (the game only names the namespace).
namespace SimpleJSON
{
}
