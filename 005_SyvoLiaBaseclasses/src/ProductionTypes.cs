namespace SyvoLia.Baseclasses
{
}
