namespace BrivaVik.DesignPatterns.Observer {
}
