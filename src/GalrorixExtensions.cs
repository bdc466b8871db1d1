namespace GalrorixExtensions {
}
