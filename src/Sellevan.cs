namespace Sellevan {
}
