namespace VECTOR
{
}
