/*
 * Two project members, numbered 0 and 1.
 */
namespace Infrastructure.Enums
{
    public enum ProjectsEnum
    {
        ElmeLor,
        Zalraren,
    }
}
