namespace SelvaRenCore {
}
