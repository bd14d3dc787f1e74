// Stand-in for Boo.Lang (the Boo runtime): the game only names the namespace; it defines nothing, so nothing clashes
// with System.Collections.Generic.
namespace Boo.Lang
{
}
