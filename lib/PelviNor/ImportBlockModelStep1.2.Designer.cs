namespace PelviNor
{
    partial class ImportBlockModelStep1
    {
    }
}
