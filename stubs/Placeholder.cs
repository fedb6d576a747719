namespace VALNEVIK.Huxley { }
